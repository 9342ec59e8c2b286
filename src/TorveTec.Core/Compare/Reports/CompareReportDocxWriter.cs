using System.Globalization;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using TorveTec.Core.Models;

namespace TorveTec.Core.Compare.Reports;

/// <summary>
/// Writes a comparison report as a Word document (<c>.docx</c>) with the same content as the
/// Markdown report: heading, files, date, options, the summary and the six-column change table.
/// </summary>
public static class CompareReportDocxWriter
{
    /// <summary>Writes the report to a file, replacing any file at the path.</summary>
    public static void Write(CompareReportInfo info, string path)
    {
        using var stream = File.Create(path);
        Write(info, stream);
    }

    /// <summary>Writes the report to an output stream.</summary>
    public static void Write(CompareReportInfo info, Stream output)
    {
        var t = info.Texts;
        var result = info.Result;
        // Disposing the package writes its parts into the stream. This happens when the method
        // returns, before the caller's file stream is closed.
        using var package = WordprocessingDocument.Create(output, WordprocessingDocumentType.Document);
        var body = new Body();
        package.AddMainDocumentPart().Document = new Document(body);

        body.Append(Paragraph(t.Title, bold: true, size: 32));
        body.Append(Paragraph(t.Subtitle, italic: true));
        body.Append(Field(t.Original, $"{info.FileNameA} · {result.DocumentA.PageCount} {t.Pages.ToLowerInvariant()}"));
        body.Append(Field(t.New, $"{info.FileNameB} · {result.DocumentB.PageCount} {t.Pages.ToLowerInvariant()}"));
        // A fixed pattern with the invariant culture gives the same date layout whatever the
        // machine's regional settings.
        body.Append(Field(t.Date, info.GeneratedAt.ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture)));
        if (!string.IsNullOrWhiteSpace(info.OptionsSummary))
        {
            body.Append(Field(t.Options, info.OptionsSummary));
        }

        if (result.AreIdentical)
        {
            body.Append(Paragraph(t.Identical, bold: true));
        }
        else
        {
            body.Append(Table(
                [t.TypeOfChange, t.Total],
                [
                    [t.Deleted, Number(result.Deleted)],
                    [t.Added, Number(result.Added)],
                    [t.Modified, Number(result.Modified)],
                    [t.Moved, Number(result.Moved)],
                    [t.TotalChanges, Number(result.Total)],
                ]));
            // Word joins two tables that have nothing between them into one, so this empty
            // paragraph keeps the summary and the change table separate.
            body.Append(Paragraph(string.Empty));
            // A page number of zero or less, or blank text, prints as a dash.
            body.Append(Table(
                [t.Number, t.TypeOfChange, t.PageA, t.PageB, t.OriginalText, t.NewText],
                result.Changes.Select(item => new[]
                {
                    Number(item.Number),
                    t.Of(item.Kind) + (item.IsNumeric ? " ¹" : string.Empty),
                    item.FirstPageA <= 0 ? "—" : Number(item.FirstPageA),
                    item.FirstPageB <= 0 ? "—" : Number(item.FirstPageB),
                    string.IsNullOrWhiteSpace(item.TextA) ? "—" : item.TextA,
                    string.IsNullOrWhiteSpace(item.TextB) ? "—" : item.TextB,
                })));
            // The ¹ footnote appears only when at least one change is numeric, which matches the
            // marker on those rows.
            if (result.NumericChanges > 0)
            {
                body.Append(Paragraph($"¹ {result.NumericChanges} {t.NumericChanges}"));
            }
            body.Append(Paragraph(t.TableNote));
        }
    }

    private static string Number(int value) => value.ToString(CultureInfo.InvariantCulture);

    private static Paragraph Field(string label, string value) =>
        new(Run(label + ": ", bold: true), Run(value));

    private static Paragraph Paragraph(string text, bool bold = false, bool italic = false, int size = 0) =>
        new(Run(text, bold, italic, size));

    private static Run Run(string text, bool bold = false, bool italic = false, int size = 0)
    {
        var properties = new RunProperties();
        if (bold) properties.Append(new Bold());
        if (italic) properties.Append(new Italic());
        // Word font sizes are in half-points, so the title's 32 is 16 pt.
        if (size > 0) properties.Append(new FontSize { Val = size.ToString(CultureInfo.InvariantCulture) });
        // Preserve keeps leading and trailing spaces, which Word would otherwise drop, such as the
        // space after a field label's colon.
        return new Run(properties, new Text(XmlText.Clean(text)) { Space = SpaceProcessingModeValues.Preserve });
    }

    private static Table Table(IReadOnlyList<string> header, IEnumerable<IReadOnlyList<string>> rows)
    {
        // Pct widths are in fiftieths of a percent, so 5000 is the full page width. Border sizes
        // are in eighths of a point, so 4 is half a point.
        var table = new Table(new TableProperties(
            new TableWidth { Type = TableWidthUnitValues.Pct, Width = "5000" },
            new TableBorders(
                new TopBorder { Val = BorderValues.Single, Size = 4 }, new LeftBorder { Val = BorderValues.Single, Size = 4 },
                new BottomBorder { Val = BorderValues.Single, Size = 4 }, new RightBorder { Val = BorderValues.Single, Size = 4 },
                new InsideHorizontalBorder { Val = BorderValues.Single, Size = 4 }, new InsideVerticalBorder { Val = BorderValues.Single, Size = 4 })));
        // One grid column per header cell, so every row must have as many cells as the header.
        table.Append(new TableGrid(header.Select(_ => new GridColumn())));
        table.Append(Row(header, header: true));
        foreach (var row in rows)
        {
            table.Append(Row(row, header: false));
        }
        return table;
    }

    private static TableRow Row(IReadOnlyList<string> cells, bool header)
    {
        var row = new TableRow();
        if (header)
        {
            // Marks the row as a header, which Word repeats at the top of each page the table runs
            // onto.
            row.Append(new TableRowProperties(new TableHeader()));
        }
        foreach (var cell in cells)
        {
            row.Append(new TableCell(Paragraph(cell, bold: header)));
        }
        return row;
    }
}
