/*
 * Renders a comparison result as Markdown: Build assembles the whole text in a StringBuilder, and
 * the two Write overloads only send that string to a stream or a file. The header names both
 * inputs with their page counts and the generation time. Identical documents end after the header
 * with one sentence. Otherwise the document adds a totals table, one row per change, an optional
 * numeric footnote and a closing note, with every label taken from info.Texts.
 */
using System.IO;
using System.Text;
using TorveTec.Core.Compare.Models;

namespace TorveTec.Core.Compare.Reports
{

    /// <summary>
    /// Writes a comparison report in Markdown (<c>.md</c>) format: organised
    /// text, headings and a lightly formatted table, with numeric changes
    /// marked by a footnote.
    /// </summary>
    public static class CompareReportMarkdownWriter
    {
        /// <summary>Writes the Markdown report to an output stream (UTF-8).</summary>
        public static void Write(CompareReportInfo info, Stream output)
        {
            // No byte-order mark is written, and leaveOpen keeps the caller's stream usable
            // afterwards; disposing the writer when the method ends flushes its buffer into that
            // stream.
            using var writer = new StreamWriter(output, new UTF8Encoding(encoderShouldEmitUTF8Identifier: false),
                                                bufferSize: 1024, leaveOpen: true);
            writer.Write(Build(info));
        }

        /// <summary>Writes the Markdown report to a file.</summary>
        public static void Write(CompareReportInfo info, string path)
        {
            // File.Create replaces any existing file at path, and the stream is disposed once the
            // report has been written.
            using var stream = File.Create(path);
            Write(info, stream);
        }

        /// <summary>Builds the Markdown document in memory.</summary>
        public static string Build(CompareReportInfo info)
        {
            var t = info.Texts;
            var result = info.Result;
            var sb = new StringBuilder();

            // ---------------------------------------------------------------- Header
            sb.Append("# ").AppendLine(t.Title);
            sb.AppendLine();
            sb.Append('_').Append(t.Subtitle).AppendLine("_");
            sb.AppendLine();
            // The page label is lower-cased so it reads after the count, for example "12 pages"
            // when the label is "Pages".
            sb.Append("- **").Append(t.Original).Append(":** `").Append(info.FileNameA).Append("` · ")
              .Append(result.DocumentA.PageCount).Append(' ').Append(t.Pages.ToLowerInvariant()).AppendLine();
            sb.Append("- **").Append(t.New).Append(":** `").Append(info.FileNameB).Append("` · ")
              .Append(result.DocumentB.PageCount).Append(' ').Append(t.Pages.ToLowerInvariant()).AppendLine();
            // Invariant culture and a fixed day/month/year, 24-hour pattern keep this line the
            // same whatever the machine's locale.
            sb.Append("- **").Append(t.Date).Append(":** ")
              .AppendLine(info.GeneratedAt.ToString("dd/MM/yyyy HH:mm", System.Globalization.CultureInfo.InvariantCulture));

            // The options line is left out when the summary is null, empty or whitespace.
            if (!string.IsNullOrWhiteSpace(info.OptionsSummary))
                sb.Append("- **").Append(t.Options).Append(":** ").AppendLine(info.OptionsSummary);

            sb.AppendLine();

            // ----------------------------------------------- Identical documents
            if (result.AreIdentical)
            {
                // Identical documents get no tables, footnote or table note.
                sb.AppendLine(t.Identical);
                return sb.ToString();
            }

            // ------------------------------------------------------------ Summary
            sb.Append("| ").Append(t.TypeOfChange).Append(" | ").Append(t.Total).AppendLine(" |");
            // The count column is right-aligned so the numbers line up.
            sb.AppendLine("|---|---:|");
            sb.Append("| ").Append(t.Deleted).Append(" | ").Append(result.Deleted).AppendLine(" |");
            sb.Append("| ").Append(t.Added).Append(" | ").Append(result.Added).AppendLine(" |");
            sb.Append("| ").Append(t.Modified).Append(" | ").Append(result.Modified).AppendLine(" |");
            sb.Append("| ").Append(t.Moved).Append(" | ").Append(result.Moved).AppendLine(" |");
            sb.Append("| **").Append(t.TotalChanges).Append("** | **").Append(result.Total).AppendLine("** |");
            sb.AppendLine();

            // -------------------------------------------------- Changes table
            sb.Append("| ").Append(t.Number).Append(" | ").Append(t.TypeOfChange).Append(" | ")
              .Append(t.PageA).Append(" | ").Append(t.PageB).Append(" | ")
              .Append(t.OriginalText).Append(" | ").Append(t.NewText).AppendLine(" |");
            sb.AppendLine("|---:|---|---:|---:|---|---|");

            foreach (var item in result.Changes)
            {
                // Each change gets one row, and numeric changes get a superscript one after their
                // kind to point at the footnote below.
                sb.Append("| ")
                  .Append(item.Number).Append(" | ")
                  .Append(t.Of(item.Kind)).Append(item.IsNumeric ? " ¹" : string.Empty).Append(" | ")
                  .Append(Page(item.FirstPageA)).Append(" | ")
                  .Append(Page(item.FirstPageB)).Append(" | ")
                  .Append(Cell(item.TextA)).Append(" | ")
                  .Append(Cell(item.TextB))
                  .AppendLine(" |");
            }

            sb.AppendLine();
            // The footnote depends on result.NumericChanges, not on how many rows were marked.
            if (result.NumericChanges > 0)
            {
                sb.Append("¹ ").Append(result.NumericChanges).Append(' ').AppendLine(t.NumericChanges);
                sb.AppendLine();
            }

            sb.AppendLine(t.TableNote);

            return sb.ToString();
        }

        /// <summary>
        /// A page of zero or less prints as an em dash, and 12 prints as "12".
        /// </summary>
        private static string Page(int page) =>
            page <= 0 ? "—" : page.ToString(System.Globalization.CultureInfo.InvariantCulture);

        private static string Cell(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return "—";

            // Avoids breaking the table: removes pipes and line breaks.
            var cell = text.Replace("\r", " ").Replace("\n", " ").Replace("|", "\\|").Trim();
            // Text over 200 characters keeps its first 197 plus an ellipsis, so 250 characters
            // become 198. Backslashes added by escaping count toward the length.
            return cell.Length <= 200 ? cell : cell[..197] + "…";
        }
    }
}
