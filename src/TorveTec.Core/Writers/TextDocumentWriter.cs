/*
 * Writes each page's blocks and tables as UTF-8 text without a byte-order mark, in the order
 * WriterHelpers.InReadingOrder yields them, and reports progress once per page. Blocks and tables
 * are each followed by a blank line; any other item type is skipped.
 */
using System.Text;
using TorveTec.Core.Models;

namespace TorveTec.Core.Writers;

/// <summary>
/// Renders an <see cref="ExtractedDocument"/> as plain UTF-8 text, page by
/// page. Images are omitted.
/// </summary>
public sealed class TextDocumentWriter : IDocumentWriter
{
    /// <inheritdoc/>
    public OutputFormat Format => OutputFormat.Text;

    /// <inheritdoc/>
    public void Write(
        ExtractedDocument document,
        Stream output,
        WriteOptions? options = null,
        IProgress<ConversionProgress>? progress = null,
        CancellationToken cancellationToken = default)
    {
        // leaveOpen keeps the caller's stream usable after this writer is disposed.
        using var writer = new StreamWriter(output, new UTF8Encoding(false), bufferSize: 1024, leaveOpen: true);

        var total = document.Pages.Count;
        var done = 0;
        foreach (var page in document.Pages)
        {
            // Cancellation is checked only between pages, so a page already started is written in
            // full.
            cancellationToken.ThrowIfCancellationRequested();

            foreach (var item in WriterHelpers.InReadingOrder(page))
            {
                switch (item)
                {
                    case ExtractedBlock block:
                        writer.WriteLine(block.Text);
                        writer.WriteLine();
                        break;
                    case ExtractedTable table:
                        foreach (var line in WriterHelpers.AsLines(table))
                        {
                            writer.WriteLine(line);
                        }
                        writer.WriteLine();
                        break;
                }
            }

            done++;
            // Passes the count of finished pages, so three pages report 1, 2 and 3 of 3.
            WriterHelpers.ReportWriting(progress, done, total);
        }

        writer.Flush();
    }
}
