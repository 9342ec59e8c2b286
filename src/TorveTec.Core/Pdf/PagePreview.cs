/*
 * Holds what one page yields for display: its number, its size and the words, images and shapes
 * extracted from it. HasText counts only words, while HasContent also counts images and shapes, so
 * an image-only page has content but no text.
 */
using TorveTec.Core.Models;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Geometry;

namespace TorveTec.Core.Pdf;

public sealed class PagePreview
{
    public int Number { get; init; }
    public double Width { get; init; }
    public double Height { get; init; }
    public bool HasText => Words.Count > 0;
    public bool HasContent => Words.Count > 0 || Images.Count > 0 || Shapes.Count > 0;
    public IReadOnlyList<ExtractedWord> Words { get; init; } = Array.Empty<ExtractedWord>();
    public IReadOnlyList<ExtractedImage> Images { get; init; } = Array.Empty<ExtractedImage>();
    public IReadOnlyList<ExtractedShape> Shapes { get; init; } = Array.Empty<ExtractedShape>();
}
