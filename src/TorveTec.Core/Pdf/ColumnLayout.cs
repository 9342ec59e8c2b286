namespace TorveTec.Core.Pdf;

internal static class ColumnLayout
{
    private const double MinimumGutter = 12;
    private const double ProseLength = 30;
    private const int MinimumLinesPerColumn = 4;

    /// <summary>
    /// Returns the input list unchanged on every false path; only a page with exactly one central
    /// gutter and two prose-like columns is reordered.
    /// </summary>
    public static bool TryReorder(List<LineInfo> lines, out List<LineInfo> ordered)
    {
        ordered = lines;
        List<LineInfo> body = lines
            .Where(line => line.IsUpright && line.Segments.Count > 0)
            .ToList();
        // Each column needs at least MinimumLinesPerColumn upright lines, so fewer than eight body
        // lines can never qualify.
        if (body.Count < MinimumLinesPerColumn * 2)
        {
            return false;
        }

        double left = body.Min(line => line.Segments.Min(s => s.Left));
        double right = body.Max(line => line.Segments.Max(s => s.Right));
        // Text spanning under 100 units is too narrow to hold two columns with a 12-unit gutter.
        // The gutter is looked for where the two columns share a line: a heading or a full-width
        // line crosses it, and Rebuild keeps those in place.
        if (right - left < 100
            || !TryFindGutter(body.Where(line => line.Segments.Count > 1).ToList(), left, right, out double from, out double to))
        {
            return false;
        }

        List<LineInfo> firstLines = body
            .Where(line => line.Segments.Any(s => s.Right <= from))
            .ToList();
        List<LineInfo> secondLines = body
            .Where(line => line.Segments.Any(s => s.Left >= to))
            .ToList();
        if (!IsColumn(
                firstLines,
                from,
                s => s.Right <= from,
                left,
                right)
            || !IsColumn(
                secondLines,
                to,
                s => s.Left >= to,
                left,
                right))
        {
            return false;
        }

        ordered = Rebuild(lines, from, to);
        return true;
    }

    private static bool TryFindGutter(
        List<LineInfo> body,
        double left,
        double right,
        out double from,
        out double to)
    {
        from = 0;
        to = 0;
        // One cell per unit of width plus one, so a segment ending exactly at the right edge still
        // has a slot; e.g. left 50, right 550 gives 501 cells.
        int width = (int)Math.Ceiling(right - left) + 1;
        bool[] columns = new bool[width];
        foreach (Segment segment in body.SelectMany(line => line.Segments))
        {
            int first = (int)Math.Floor(segment.Left - left);
            int last = (int)Math.Ceiling(segment.Right - left);
            // Clamping keeps rounded edges inside the array.
            for (int i = Math.Max(first, 0); i <= Math.Min(last, width - 1); i++)
            {
                columns[i] = true;
            }
        }

        // A central gutter must lie within the middle half of the area.
        double middleStart = width * 0.25;
        double middleEnd = width * 0.75;
        int gapCount = 0;
        for (int i = 0; i < width;)
        {
            if (columns[i])
            {
                i++;
                continue;
            }

            int start = i;
            while (i < width && !columns[i])
            {
                i++;
            }

            // A gap touching the first or last quarter is margin or indentation, not a gutter; the
            // last qualifying gap found wins the from/to values.
            if (i - start >= MinimumGutter && start >= middleStart && i <= middleEnd)
            {
                gapCount++;
                from = left + start;
                to = left + i;
            }
        }

        // Exactly one gutter: zero is single column and two or more is tables.
        return gapCount == 1;
    }

    private static bool IsColumn(
        List<LineInfo> lines,
        double edge,
        Func<Segment, bool> belongs,
        double left,
        double right)
    {
        if (lines.Count < MinimumLinesPerColumn)
        {
            return false;
        }

        List<Segment> segments = lines
            .SelectMany(line => line.Segments)
            .Where(belongs)
            .ToList();
        // Prose cells are long; table rows have short cells where spaces
        // widen into synthetic gaps constantly.
        return segments.Count > 0
            && segments.Average(s => s.Text.Length) >= ProseLength
            && segments.Max(s => s.Right) - segments.Min(s => s.Left) >= (right - left) * 0.25
            && edge > left
            && edge < right;
    }

    private static List<LineInfo> Rebuild(List<LineInfo> lines, double from, double to)
    {
        List<LineInfo> ordered = new(lines.Count);
        List<LineInfo> first = [];
        List<LineInfo> second = [];
        foreach (LineInfo line in lines)
        {
            // Rotated lines and lines with a segment crossing the gutter (headings, full-width
            // lines) end the current column block and keep their place.
            if (!line.IsUpright
                || line.Segments.Any(s => s.Left < to && s.Right > from))
            {
                // Flushing before the spanning line keeps column text above it from moving below
                // it.
                FlushColumns();
                ordered.Add(line);
                continue;
            }

            // A segment straddling the gutter belongs to neither column and is dropped from the
            // rebuilt lines.
            Add(first, line, line.Segments.Where(s => s.Right <= from).ToList());
            Add(second, line, line.Segments.Where(s => s.Left >= to).ToList());
        }

        FlushColumns();
        return ordered;

        void FlushColumns()
        {
            ordered.AddRange(first);
            ordered.AddRange(second);
            first.Clear();
            second.Clear();
        }
    }

    private static void Add(List<LineInfo> column, LineInfo line, List<Segment> segments)
    {
        // A line with nothing on this side of the gutter adds no empty entry to the column.
        if (segments.Count == 0)
        {
            return;
        }

        // Left and Right assume segments arrive in left-to-right order.
        column.Add(new LineInfo
        {
            Text = string.Join(" ", segments.Select(s => s.Text)),
            Top = line.Top,
            Left = segments[0].Left,
            Right = segments[^1].Right,
            FontSize = line.FontSize,
            IsBold = line.IsBold,
            IsUpright = line.IsUpright,
            Segments = segments
        });
    }
}
