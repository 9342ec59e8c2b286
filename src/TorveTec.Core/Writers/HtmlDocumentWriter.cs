using System.Net;
using System.Text;
using TorveTec.Core.Models;

namespace TorveTec.Core.Writers;

/// <summary>
/// Renders an <see cref="ExtractedDocument"/> as one HTML page: the blocks in reading order,
/// headings by level, list items, tables with their header rows and the images, embedded.
/// </summary>
public sealed class HtmlDocumentWriter : IDocumentWriter
{
    /// <inheritdoc/>
    public OutputFormat Format => OutputFormat.Html;

    /// <inheritdoc/>
    public void Write(
        ExtractedDocument document,
        Stream output,
        WriteOptions? options = null,
        IProgress<ConversionProgress>? progress = null,
        CancellationToken cancellationToken = default)
    {
        using var writer = new StreamWriter(output, new UTF8Encoding(false), bufferSize: 1024, leaveOpen: true);
        writer.WriteLine("<!DOCTYPE html>");
        writer.WriteLine("<html>");
        writer.WriteLine("<head>");
        writer.WriteLine("<meta charset=\"utf-8\">");
        writer.WriteLine($"<title>{Escape(document.Title ?? document.SourceFileName)}</title>");
        writer.WriteLine("<style>body{font-family:sans-serif;max-width:50em;margin:2em auto;line-height:1.45}" +
                         "table{border-collapse:collapse;margin:1em 0}td,th{border:1px solid #999;padding:.25em .5em}" +
                         "th{background:#eee}img{max-width:100%;height:auto}.center{text-align:center}.page{margin-bottom:2em}</style>");
        writer.WriteLine("</head>");
        writer.WriteLine("<body>");
        if (document.Furniture.HeaderText is { } header)
        {
            writer.WriteLine($"<header>{Escape(header)}</header>");
        }

        var total = document.Pages.Count;
        var done = 0;
        foreach (var page in document.Pages)
        {
            cancellationToken.ThrowIfCancellationRequested();
            writer.WriteLine("<section class=\"page\">");
            var inList = false;
            foreach (var item in WriterHelpers.InReadingOrder(page))
            {
                var isListItem = item is ExtractedBlock { Kind: BlockKind.ListItem };
                if (isListItem != inList)
                {
                    writer.WriteLine(isListItem ? "<ul>" : "</ul>");
                    inList = isListItem;
                }
                switch (item)
                {
                    case ExtractedBlock block:
                        WriteBlock(writer, block);
                        break;
                    case ExtractedTable table:
                        WriteTable(writer, table);
                        break;
                    case ExtractedImage image:
                        var mime = image.Format == ImageBytesFormat.Jpeg ? "image/jpeg" : "image/png";
                        writer.WriteLine($"<p><img src=\"data:{mime};base64,{Convert.ToBase64String(image.Bytes)}\" width=\"{Math.Round(image.Width)}\" height=\"{Math.Round(image.Height)}\" alt=\"\"></p>");
                        break;
                }
            }
            if (inList)
            {
                writer.WriteLine("</ul>");
            }
            writer.WriteLine("</section>");
            done++;
            WriterHelpers.ReportWriting(progress, done, total);
        }

        if (document.Furniture.FooterText is { } footer)
        {
            writer.WriteLine($"<footer>{Escape(footer)}</footer>");
        }
        writer.WriteLine("</body>");
        writer.WriteLine("</html>");
        writer.Flush();
    }

    private static void WriteBlock(TextWriter writer, ExtractedBlock block)
    {
        var text = Escape(block.Text);
        var attributes = block.IsCentered ? " class=\"center\"" : string.Empty;
        if (block.IsBold && block.Kind != BlockKind.Heading)
        {
            text = $"<strong>{text}</strong>";
        }
        writer.WriteLine(block.Kind switch
        {
            BlockKind.Heading => $"<h{Math.Clamp(block.Level, 1, 3)}{attributes}>{text}</h{Math.Clamp(block.Level, 1, 3)}>",
            BlockKind.ListItem => $"<li>{text}</li>",
            BlockKind.ContentsEntry => $"<p class=\"contents\">{text}</p>",
            _ => $"<p{attributes}>{text}</p>",
        });
    }

    private static void WriteTable(TextWriter writer, ExtractedTable table)
    {
        writer.WriteLine("<table>");
        for (var r = 0; r < table.Rows.Count; r++)
        {
            var cell = r < table.HeaderRows ? "th" : "td";
            var spans = r < table.ColumnSpans.Count ? table.ColumnSpans[r] : [];
            var row = new StringBuilder("<tr>");
            for (var c = 0; c < table.Rows[r].Count; c++)
            {
                var span = c < spans.Count && spans[c] > 1 ? $" colspan=\"{spans[c]}\"" : string.Empty;
                row.Append($"<{cell}{span}>{Escape(table.Rows[r][c])}</{cell}>");
            }
            writer.WriteLine(row.Append("</tr>"));
        }
        writer.WriteLine("</table>");
    }

    private static string Escape(string text) => WebUtility.HtmlEncode(XmlText.Clean(text));
}
