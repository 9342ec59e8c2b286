using TorveTec.Core.Models;

namespace TorveTec.Core.Pdf;

/// <summary>A run of lines that lines up in columns, with the left edge of each column.</summary>
internal sealed record FoundTable(List<LineInfo> Lines, List<double> ColumnLefts);

/// <summary>
/// Finds tables among a page's lines: two or more consecutive lines, each split into two or more
/// segments at wide gaps, whose segments start at the same column edges. The lines it takes are
/// marked <see cref="LineInfo.ConsumedByTable"/> so the paragraphs leave them out.
/// </summary>
internal static class TableFinder
{
    // Segments whose left edges lie this close (in points) start the same column.
    private const double ColumnTolerance = 6;

    public static IEnumerable<FoundTable> Find(List<LineInfo> lines)
    {
        var tables = new List<FoundTable>();
        var run = new List<LineInfo>();

        foreach (var line in lines)
        {
            var isRow = line.IsUpright && line.Segments.Count >= 2;
            if (isRow && run.Count > 0 && !Continues(run, line))
            {
                Close(run, tables);
            }
            if (isRow)
            {
                run.Add(line);
            }
            else
            {
                Close(run, tables);
            }
        }
        Close(run, tables);
        return tables;
    }

    /// <summary>The next row sits close below the last and shares at least two column edges with the run.</summary>
    private static bool Continues(List<LineInfo> run, LineInfo line)
    {
        var last = run[^1];
        if (line.Top - last.Top > Math.Max(last.FontSize, line.FontSize) * 3)
        {
            return false;
        }
        var edges = ColumnEdges(run);
        return line.Segments.Count(segment => edges.Any(edge => Math.Abs(edge - segment.Left) <= ColumnTolerance)) >= 2;
    }

    private static void Close(List<LineInfo> run, List<FoundTable> tables)
    {
        if (run.Count >= 2)
        {
            foreach (var line in run)
            {
                line.ConsumedByTable = true;
            }
            tables.Add(new FoundTable([.. run], ColumnEdges(run)));
        }
        run.Clear();
    }

    /// <summary>The left edges that start a segment in the run, merged within the tolerance, left to right.</summary>
    private static List<double> ColumnEdges(List<LineInfo> run)
    {
        var edges = new List<double>();
        foreach (var left in run.SelectMany(line => line.Segments).Select(segment => segment.Left).Order())
        {
            if (edges.Count == 0 || left - edges[^1] > ColumnTolerance)
            {
                edges.Add(left);
            }
        }
        return edges;
    }
}
