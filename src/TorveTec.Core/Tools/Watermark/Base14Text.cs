using System.Text;
using UglyToad.PdfPig.Fonts;
using UglyToad.PdfPig.Fonts.AdobeFontMetrics;
using UglyToad.PdfPig.Fonts.Encodings;
using UglyToad.PdfPig.Fonts.Standard14Fonts;

namespace TorveTec.Core.Tools.Watermark;

/// <summary>
/// Text set in the standard PDF fonts (Helvetica, Times, Courier) with WinAnsi encoding, as
/// <c>PdfObjects.Base14Font</c> declares them: measuring with the fonts' own metrics and writing
/// string literals. Characters WinAnsi cannot encode print as "?".
/// </summary>
public static class Base14Text
{
    private static readonly Dictionary<char, (byte Code, string Name)> WinAnsi = BuildWinAnsi();

    /// <summary>Width of <paramref name="text"/> at a size of 1 point.</summary>
    public static double MeasureEm(string text, WatermarkTypeface typeface, bool bold)
    {
        var metrics = Metrics(typeface, bold);
        var width = 0.0;
        foreach (var c in text)
        {
            var name = WinAnsi.TryGetValue(c, out var entry) ? entry.Name : "question";
            width += metrics.CharacterMetrics.TryGetValue(name, out var glyph) ? glyph.Width.X : metrics.CharacterWidth.X;
        }
        return width / 1000.0;
    }

    /// <summary>Height of the capital letters at a size of 1 point.</summary>
    public static double CapHeightEm(WatermarkTypeface typeface, bool bold) => Metrics(typeface, bold).CapHeight / 1000.0;

    /// <summary>A complete PDF string literal, parentheses included, in WinAnsi bytes.</summary>
    public static byte[] Literal(string text)
    {
        var bytes = new List<byte> { (byte)'(' };
        foreach (var c in text)
        {
            var code = WinAnsi.TryGetValue(c, out var entry) ? entry.Code : (byte)'?';
            if (code is (byte)'(' or (byte)')' or (byte)'\\')
            {
                bytes.Add((byte)'\\');
            }
            bytes.Add(code);
        }
        bytes.Add((byte)')');
        return [.. bytes];
    }

    /// <summary>The distinct characters of <paramref name="text"/> that WinAnsi cannot encode.</summary>
    public static IReadOnlyList<char> Unsupported(string text) =>
        text.Where(c => !WinAnsi.ContainsKey(c) && !char.IsControl(c)).Distinct().ToList();

    private static AdobeFontMetrics Metrics(WatermarkTypeface typeface, bool bold) => Standard14.GetAdobeFontMetrics(typeface switch
    {
        WatermarkTypeface.Serif => bold ? Standard14Font.TimesBold : Standard14Font.TimesRoman,
        WatermarkTypeface.Mono => bold ? Standard14Font.CourierBold : Standard14Font.Courier,
        _ => bold ? Standard14Font.HelveticaBold : Standard14Font.Helvetica,
    });

    private static Dictionary<char, (byte, string)> BuildWinAnsi()
    {
        var map = new Dictionary<char, (byte, string)>();
        foreach (var (code, name) in WinAnsiEncoding.Instance.CodeToNameMap)
        {
            var unicode = GlyphList.AdobeGlyphList.NameToUnicode(name);
            if (unicode is { Length: 1 } && code is > 0 and < 256)
            {
                map.TryAdd(unicode[0], ((byte)code, name));
            }
        }
        return map;
    }
}
