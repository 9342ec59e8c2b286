using System.IO.Compression;
using PdfSharp.Pdf.IO;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;

namespace TorveTec.Tests.Support;

/// <summary>A page being drawn: the page and the regular and bold fonts.</summary>
internal sealed record Sheet(PdfPageBuilder Page, PdfDocumentBuilder.AddedFont Font, PdfDocumentBuilder.AddedFont Bold)
{
    /// <summary>Text with its baseline at <paramref name="top"/> points from the top of an A4 page.</summary>
    public Sheet Text(string text, double x, double top, double size = 11, bool bold = false)
    {
        Page.AddText(text, size, new PdfPoint(x, 842 - top), bold ? Bold : Font);
        return this;
    }

    /// <summary>One line of body text after another, from the top.</summary>
    public Sheet Lines(params string[] lines)
    {
        for (var i = 0; i < lines.Length; i++) Text(lines[i], 72, 100 + i * 16);
        return this;
    }
}

/// <summary>PDFs the tests make: text, tables, images, blank pages and protection.</summary>
internal static class TestPdf
{
    public static string Folder()
    {
        var folder = Path.Combine(Path.GetTempPath(), "torvetec-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    /// <summary>An A4 document with one page per drawing.</summary>
    public static string Create(string path, params Action<Sheet>[] pages)
    {
        var builder = new PdfDocumentBuilder();
        var font = builder.AddStandard14Font(Standard14Font.Helvetica);
        var bold = builder.AddStandard14Font(Standard14Font.HelveticaBold);
        foreach (var draw in pages) draw(new Sheet(builder.AddPage(PageSize.A4), font, bold));
        File.WriteAllBytes(path, builder.Build());
        return path;
    }

    /// <summary>One page per text, each holding just that line.</summary>
    public static string Pages(string path, params string[] texts) =>
        Create(path, [.. texts.Select(text => (Action<Sheet>)(sheet => sheet.Lines(text)))]);

    /// <summary>A copy protected with an open password (and an owner password, the same when none is given).</summary>
    public static string Protect(string path, string password, string? owner = null, bool allowPrint = true)
    {
        var protectedPath = Path.Combine(Path.GetDirectoryName(path)!, "protected-" + Path.GetFileName(path));
        using var document = PdfReader.Open(path, PdfDocumentOpenMode.Modify);
        document.SecuritySettings.UserPassword = password;
        document.SecuritySettings.OwnerPassword = owner ?? password;
        document.SecuritySettings.PermitPrint = allowPrint;
        document.Save(protectedPath);
        return protectedPath;
    }

    /// <summary>A PNG of one colour, with <paramref name="alpha"/> as its opacity.</summary>
    public static byte[] Png(int width, int height, byte red, byte green, byte blue, byte alpha = 255)
    {
        var row = new byte[1 + width * 4];
        for (var x = 0; x < width; x++) (row[1 + x * 4], row[2 + x * 4], row[3 + x * 4], row[4 + x * 4]) = (red, green, blue, alpha);
        using var raw = new MemoryStream();
        using (var zlib = new ZLibStream(raw, CompressionLevel.Fastest, leaveOpen: true))
        {
            for (var y = 0; y < height; y++) zlib.Write(row);
        }
        using var png = new MemoryStream();
        png.Write([0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A]);
        Chunk(png, "IHDR", [.. BigEndian(width), .. BigEndian(height), 8, 6, 0, 0, 0]);
        Chunk(png, "IDAT", raw.ToArray());
        Chunk(png, "IEND", []);
        return png.ToArray();
    }

    private static byte[] BigEndian(int value) => [(byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value];

    private static void Chunk(Stream stream, string type, byte[] data)
    {
        var typed = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
        stream.Write(BigEndian(data.Length));
        stream.Write(typed);
        stream.Write(BigEndian((int)Crc32(typed)));
    }

    private static uint Crc32(byte[] data)
    {
        var crc = 0xFFFFFFFFu;
        foreach (var b in data)
        {
            crc ^= b;
            for (var k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
        }
        return ~crc;
    }
}
