/*
 * Defines the line records that column reordering works on. A Segment is a text run with its
 * horizontal extent, and a LineInfo groups a row's segments together with its position, font and
 * orientation.
 */
using TorveTec.Core.Models;
using UglyToad.PdfPig.Content;

namespace TorveTec.Core.Pdf;

internal sealed record Segment(string Text, double Left, double Right);

internal sealed class LineInfo
{
    public required string Text { get; init; }
    public double Top { get; init; }
    public double Left { get; init; }
    public double Right { get; init; }
    public double Width => Right - Left;
    public double FontSize { get; init; }
    public bool IsBold { get; init; }
    public bool IsUpright { get; init; } = true;
    public List<Segment> Segments { get; init; } = [];
    public bool ConsumedByTable { get; set; }
}
