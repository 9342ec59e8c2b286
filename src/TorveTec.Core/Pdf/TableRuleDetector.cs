using TorveTec.Core.Models;

namespace TorveTec.Core.Pdf;

/// <summary>
/// Turns a found table into cells and reads the artwork around it: which rules the source draws
/// (none, horizontal only, or a grid) and the fill behind its header row.
/// </summary>
internal static class TableRuleDetector
{
    // Artwork this far outside the table's box still belongs to it.
    private const double Margin = 4;

    public static ExtractedTable Describe(FoundTable table, List<ExtractedShape> shapes)
    {
        var edges = table.ColumnLefts;
        var first = table.Lines[0];
        var last = table.Lines[^1];
        var left = edges[0];
        var right = table.Lines.Max(line => line.Right);
        var top = first.Top - first.FontSize;
        var bottom = last.Top + last.FontSize * 0.3;

        var rows = new List<IReadOnlyList<string>>();
        var spans = new List<IReadOnlyList<int>>();
        foreach (var line in table.Lines)
        {
            var (cells, cellSpans) = Cells(line, edges);
            rows.Add(cells);
            spans.Add(cellSpans);
        }

        // A grid's rules may run on past the text on either side. Each subpath is judged on its own:
        // a flat one within the table's rows that runs from at or left of the text to at or past its
        // right end shows how far the grid reaches, and the artwork within that reach belongs to it.
        var inRows = shapes.SelectMany(shape => shape.Polylines.Select(points => (Shape: shape, Points: points)))
            .Where(part => part.Points.Count > 1 && part.Points.All(point => point.Y >= top - Margin * 3 && point.Y <= bottom + Margin * 3))
            .ToList();
        var spanning = inRows.Select(part => part.Points)
            .Where(points => points.Max(point => point.Y) - points.Min(point => point.Y) <= 2
                && points.Min(point => point.X) <= left + Margin * 3 && points.Max(point => point.X) >= right).ToList();
        var start = spanning.Select(points => points.Min(point => point.X)).Append(left).Min();
        var reach = spanning.Select(points => points.Max(point => point.X)).Append(right).Max();

        // The last column's text sits as far inside its cell as the first column's does.
        var widths = edges.Select((edge, i) => (i + 1 < edges.Count ? edges[i + 1] : reach + left - start) - edge).ToList();

        // Straight two-point polylines are rules; a filled shape over the first row is a header fill.
        var near = inRows.Where(part => part.Points.All(point => point.X >= start - Margin * 3 && point.X <= reach + Margin * 3)).ToList();
        var segments = near.Where(part => part.Shape.IsStroked)
            .SelectMany(part => part.Points.Zip(part.Points.Skip(1))).ToList();
        var horizontal = segments.Count(s => Math.Abs(s.First.Y - s.Second.Y) <= 0.5 && Math.Abs(s.First.X - s.Second.X) > 1);
        var vertical = segments.Count(s => Math.Abs(s.First.X - s.Second.X) <= 0.5 && Math.Abs(s.First.Y - s.Second.Y) > 1);
        // Thin filled rectangles are how many writers draw their rules.
        foreach (var part in near.Where(part => part.Shape.IsFilled && !part.Shape.IsStroked))
        {
            var xs = part.Points.Select(p => p.X).ToList();
            var ys = part.Points.Select(p => p.Y).ToList();
            var (w, h) = (xs.Max() - xs.Min(), ys.Max() - ys.Min());
            if (h <= 2 && w > 2) horizontal++;
            else if (w <= 2 && h > 2) vertical++;
        }
        var rules = vertical > 0 && horizontal > 0 ? TableRules.Grid : horizontal > 0 ? TableRules.Horizontal : TableRules.None;

        var secondTop = table.Lines.Count > 1 ? table.Lines[1].Top - table.Lines[1].FontSize : bottom;
        var headerFill = near.Where(part => part.Shape.IsFilled && part.Shape.FillArgb is { } argb && (argb & 0xFFFFFF) != 0xFFFFFF)
            .Where(part =>
            {
                var ys = part.Points.Select(p => p.Y).ToList();
                var xs = part.Points.Select(p => p.X).ToList();
                return ys.Min() <= first.Top && ys.Max() >= first.Top - first.FontSize * 0.5 && ys.Max() <= secondTop + Margin
                    && xs.Max() - xs.Min() > (right - left) * 0.5;
            })
            .Select(part => part.Shape.FillArgb)
            .FirstOrDefault();

        var hasHeader = headerFill is not null || (first.IsBold && !table.Lines.Skip(1).All(line => line.IsBold));
        return new ExtractedTable
        {
            Rows = rows,
            ColumnSpans = spans,
            ColumnWidths = widths,
            HasHeader = hasHeader,
            HeaderRows = hasHeader ? 1 : 0,
            Rules = rules,
            HeaderFillArgb = headerFill,
            Top = top,
            Bottom = bottom,
            Left = left,
            Right = right
        };
    }

    /// <summary>
    /// One cell per column: each segment goes into the column it starts in and spans every column
    /// edge it covers; columns a row leaves empty get an empty cell.
    /// </summary>
    private static (List<string> Cells, List<int> Spans) Cells(LineInfo line, List<double> edges)
    {
        var cells = new List<string>();
        var spans = new List<int>();
        var column = 0;
        foreach (var segment in line.Segments)
        {
            var start = Math.Max(edges.FindLastIndex(edge => edge <= segment.Left + 6), 0);
            if (start < column)
            {
                // Two segments in one column are one cell.
                cells[^1] += " " + segment.Text;
                continue;
            }
            for (; column < start; column++)
            {
                cells.Add(string.Empty);
                spans.Add(1);
            }
            var end = Math.Max(edges.FindLastIndex(edge => edge < segment.Right - 6), start);
            cells.Add(segment.Text);
            spans.Add(end - start + 1);
            column = end + 1;
        }
        for (; column < edges.Count; column++)
        {
            cells.Add(string.Empty);
            spans.Add(1);
        }
        return (cells, spans);
    }
}
