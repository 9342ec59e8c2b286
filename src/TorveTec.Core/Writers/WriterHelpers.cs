using TorveTec.Core.Models;

namespace TorveTec.Core.Writers;

/// <summary>Shared across every writer: progress reporting and table-to-text flattening.</summary>
internal static class WriterHelpers
{
    public static void ReportWriting(IProgress<ConversionProgress>? progress, int current, int total)
    {
        // With a null progress nothing is reported.
        progress?.Report(new ConversionProgress { Stage = ConversionStage.Writing, Current = current, Total = total });
    }

    /// <summary>A table as a sequence of tab-separated text lines (one per row) — used wherever the
    /// format has no native table structure.</summary>
    public static IEnumerable<string> AsLines(ExtractedTable table) =>
        table.Rows.Select(row => string.Join("\t", row));

    /// <summary>A page's text blocks, tables and images in reading order. A column-split page's blocks
    /// are already in column-major order (they must not be sorted by raw y, or the columns
    /// re-interleave), so its tables follow them, then its images by their top y. Any other page
    /// interleaves blocks, tables and images by their top y.</summary>
    public static IEnumerable<object> InReadingOrder(ExtractedPage page)
    {
        // Only images are sorted here. Blocks and tables keep the order the page already holds.
        if (page.FlowsInColumns)
            return page.Blocks.Cast<object>().Concat(page.Tables).Concat(page.Images.OrderBy(static image => image.Top));

        // Capacity is the sum of the three counts, so the list never regrows. An empty page yields
        // an empty sequence.
        var entries = new List<(double Top, int Order, object Item)>(page.Blocks.Count + page.Tables.Count + page.Images.Count);
        entries.AddRange(page.Blocks.Select(static b => (b.Top, 0, (object)b)));
        entries.AddRange(page.Tables.Select(static t => (t.Top, 1, (object)t)));
        entries.AddRange(page.Images.Select(static i => (i.Top, 2, (object)i)));
        // OrderBy is a stable sort, so items with an equal top stay in the order they were added.
        // ThenBy puts a block before a table and a table before an image at the same top.
        return entries.OrderBy(static entry => entry.Top).ThenBy(static entry => entry.Order).Select(static entry => entry.Item);
    }
}
