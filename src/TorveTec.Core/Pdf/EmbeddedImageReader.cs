/*
 * Turns a PDF image object into bytes ready to be saved as a file. Read first calls TryJpeg, which
 * collects the filter names through FilterNames and Expand. When DCTDecode is the last filter,
 * TryJpeg undoes any earlier filters with PdfPig's decoders and keeps the result if it opens like
 * a JPEG. Otherwise PdfPig's PNG conversion is used, and the chosen Format decides the file
 * extension.
 */
using TorveTec.Core.Models;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Filters;
using UglyToad.PdfPig.Tokens;

namespace TorveTec.Core.Pdf;

/// <summary>
/// Recovers the bitmap inside a PDF image object. DCT streams are verbatim
/// JPEGs and are returned untouched; anything else is handed over as PNG
/// when PdfPig can produce one, or comes back as null.
/// </summary>
public sealed class EmbeddedImage
{
    public required byte[] Bytes { get; init; }
    public ImageBytesFormat Format { get; init; }
    public string Extension => Format == ImageBytesFormat.Jpeg ? "jpg" : "png";
}

public static class EmbeddedImageReader
{
    public static EmbeddedImage? Read(IPdfImage image)
    {
        var jpeg = TryJpeg(image);
        if (jpeg is { Length: > 0 })
        {
            return new EmbeddedImage { Bytes = jpeg, Format = ImageBytesFormat.Jpeg };
        }

        return image.TryGetPng(out var png) && png is { Length: > 0 }
            ? new EmbeddedImage { Bytes = png, Format = ImageBytesFormat.Png }
            : null;
    }

    private static byte[]? TryJpeg(IPdfImage image)
    {
        var filters = FilterNames(image.ImageDictionary);
        // DCT has to be the final filter, because only then does undoing the filters before it
        // leave the JPEG stream itself; with no filters, or a different last filter, the image is
        // not a stored JPEG.
        if (filters.Count == 0 || filters[^1] != "DCTDecode")
        {
            return null;
        }

        try
        {
            Memory<byte> data = image.RawMemory.ToArray();
            if (filters.Count > 1)
            {
                var named = filters.Take(filters.Count - 1)
                    .Select(NameToken.Create)
                    .ToArray();
                IReadOnlyList<IFilter> chain = DefaultFilterProvider.Instance
                    .GetNamedFilters(named);
                for (var i = 0; i < chain.Count; i++)
                {
                    // A single unsupported filter in the chain abandons the JPEG path instead of
                    // returning partly decoded bytes.
                    if (!chain[i].IsSupported)
                    {
                        return null;
                    }

                    data = chain[i].Decode(
                        data,
                        image.ImageDictionary,
                        DefaultFilterProvider.Instance,
                        i);
                }
            }

            var bytes = data.ToArray();
            // The decoded bytes must begin with the JPEG start-of-image marker, or null sends Read
            // on to the PNG attempt.
            return IsJpeg(bytes) ? bytes : null;
        }
        catch (Exception)
        {
            // Any decoding failure counts as "not a JPEG", which leaves Read free to try PNG.
            return null;
        }
    }

    private static bool IsJpeg(byte[] bytes) =>
        bytes is { Length: >= 3 }
            && bytes[0] == 0xFF
            && bytes[1] == 0xD8
            && bytes[2] == 0xFF;

    private static List<string> FilterNames(DictionaryToken dictionary)
    {
        List<string> names = [];
        // Inline images use the short key F for their filters, so F is read when Filter is absent.
        if (!dictionary.TryGet(NameToken.Filter, out var value)
            && !dictionary.TryGet(NameToken.F, out value))
        {
            return names;
        }

        switch (value)
        {
            case NameToken name:
                names.Add(Expand(name.Data));
                break;
            case ArrayToken array:
                names.AddRange(array.Data.OfType<NameToken>().Select(name => Expand(name.Data)));
                break;
        }

        return names;
    }

    /// <summary>
    /// Maps the abbreviated filter names of inline images to their full names, so that the
    /// DCTDecode test and the filter lookup both see one spelling.
    /// </summary>
    private static string Expand(string name) => name switch
    {
        "AHx" => "ASCIIHexDecode",
        "A85" => "ASCII85Decode",
        "LZW" => "LZWDecode",
        "Fl" => "FlateDecode",
        "RL" => "RunLengthDecode",
        "CCF" => "CCITTFaxDecode",
        "DCT" => "DCTDecode",
        _ => name
    };
}
