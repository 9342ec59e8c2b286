using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using TorveTec.Core.Models;

namespace TorveTec.Core.Writers;

/// <summary>
/// Renders an <see cref="ExtractedDocument"/> as a workbook: one sheet per detected table
/// (<see cref="ExcelSheets.PerTable"/>), or everything on one sheet in reading order
/// (<see cref="ExcelSheets.Single"/>). A document with no table gets one sheet with its text.
/// </summary>
public sealed class ExcelDocumentWriter : IDocumentWriter
{
    /// <inheritdoc/>
    public OutputFormat Format => OutputFormat.Excel;

    /// <inheritdoc/>
    public void Write(
        ExtractedDocument document,
        Stream output,
        WriteOptions? options = null,
        IProgress<ConversionProgress>? progress = null,
        CancellationToken cancellationToken = default)
    {
        var perTable = (options ?? new WriteOptions()).ExcelSheets == ExcelSheets.PerTable && document.TableCount > 0;
        var sheets = new List<(string Name, List<IReadOnlyList<string>> Rows)>();
        var single = new List<IReadOnlyList<string>>();

        var total = document.Pages.Count;
        for (var i = 0; i < total; i++)
        {
            cancellationToken.ThrowIfCancellationRequested();
            foreach (var item in WriterHelpers.InReadingOrder(document.Pages[i]))
            {
                switch (item)
                {
                    case ExtractedTable table when perTable:
                        sheets.Add(($"Tabla {sheets.Count + 1}", [.. table.Rows]));
                        break;
                    case ExtractedTable table:
                        single.AddRange(table.Rows);
                        single.Add([]);
                        break;
                    case ExtractedBlock block when !perTable:
                        single.Add([block.Text]);
                        break;
                }
            }
            WriterHelpers.ReportWriting(progress, i + 1, total);
        }
        if (!perTable)
        {
            sheets.Add((Path.GetFileNameWithoutExtension(document.SourceFileName) is { Length: > 0 } name ? SheetName(name) : "Hoja 1", single));
        }

        using var package = SpreadsheetDocument.Create(output, SpreadsheetDocumentType.Workbook);
        package.PackageProperties.Title = document.Title;
        package.PackageProperties.Creator = document.Author;
        var workbook = package.AddWorkbookPart();
        var list = new Sheets();
        workbook.Workbook = new Workbook(list);
        uint id = 1;
        foreach (var (name, rows) in sheets)
        {
            var part = workbook.AddNewPart<WorksheetPart>();
            var data = new SheetData();
            uint number = 1;
            foreach (var row in rows)
            {
                var line = new Row { RowIndex = number };
                for (var c = 0; c < row.Count; c++)
                {
                    line.Append(new Cell
                    {
                        CellReference = Column(c) + number,
                        DataType = CellValues.InlineString,
                        InlineString = new InlineString(new Text(XmlText.Clean(row[c])) { Space = SpaceProcessingModeValues.Preserve }),
                    });
                }
                data.Append(line);
                number++;
            }
            part.Worksheet = new Worksheet(data);
            list.Append(new Sheet { Name = name, SheetId = id++, Id = workbook.GetIdOfPart(part) });
        }
    }

    /// <summary>"A", "B", … "Z", "AA", …</summary>
    private static string Column(int index) => index < 26 ? ((char)('A' + index)).ToString() : Column(index / 26 - 1) + (char)('A' + index % 26);

    /// <summary>A sheet name Excel accepts: 31 characters at most, none of : \ / ? * [ ].</summary>
    private static string SheetName(string name)
    {
        var clean = new string(name.Where(c => c is not (':' or '\\' or '/' or '?' or '*' or '[' or ']')).ToArray());
        return clean.Length > 31 ? clean[..31] : clean.Length == 0 ? "Hoja 1" : clean;
    }
}
