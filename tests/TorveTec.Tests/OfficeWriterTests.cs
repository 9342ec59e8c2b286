/*
 * Converts the four-page Samples.Report document to Word, Excel and PowerPoint through
 * ConversionService and inspects the results with the Open XML SDK, validating each package
 * against the schema first. Word must keep the headings, image and page-number footer and join the
 * table that spans pages 2 to 4 into one table. Excel must put that table on its own sheet or
 * everything on one sheet, and PowerPoint must make one page-sized slide per page. A theory builds
 * a ruled grid PDF and checks which rules and column widths WordDocumentWriter keeps under each
 * TableRules option.
 */
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Validation;
using TorveTec.Core.Models;
using TorveTec.Core.Pdf;
using TorveTec.Core.Services;
using TorveTec.Core.Writers;
using TorveTec.Tests.Support;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Graphics.Operations.PathConstruction;
using UglyToad.PdfPig.Graphics.Operations.PathPainting;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace TorveTec.Tests;

public class OfficeWriterTests
{
    private readonly string _folder = TestPdf.Folder();

    /// <summary>
    /// Writes "report" plus the format's extension into the test folder and returns that path; the
    /// sample source file is rebuilt on each call.
    /// </summary>
    private async Task<string> Convert(OutputFormat format, ExcelSheets sheets = ExcelSheets.PerTable)
    {
        var output = Path.Combine(_folder, "report" + format.Extension());
        await new ConversionService().ConvertAsync(new ConversionRequest
        {
            SourcePath = Samples.Report(_folder), Format = format, OutputPath = output, ExcelSheets = sheets,
        });
        return output;
    }

    /// <summary>
    /// The validator yields one entry per schema error, so an empty result means a valid package.
    /// </summary>
    private static void Valid(OpenXmlPackage package) => Assert.Empty(new OpenXmlValidator().Validate(package));

    [Fact]
    public async Task WordHasTheHeadingsTableImageAndPageNumbersAndFlowsTheTable()
    {
        using var word = WordprocessingDocument.Open(await Convert(OutputFormat.Word), false);
        Valid(word);
        var body = word.MainDocumentPart!.Document!.Body!;

        Assert.Contains(body.Descendants<W.ParagraphStyleId>(), style => style.Val == "Heading1");
        var table = Assert.Single(body.Descendants<W.Table>());
        // One header row plus Product 1 to 25: the sample's 10, 10 and 5 rows, with the header
        // repeated on pages 3 and 4 not copied again.
        Assert.Equal(26, table.Elements<W.TableRow>().Count());
        // The first row carries the table-header mark, which makes Word repeat it at the top of
        // each page.
        Assert.NotNull(table.Elements<W.TableRow>().First().TableRowProperties?.GetFirstChild<W.TableHeader>());
        Assert.Single(word.MainDocumentPart.ImageParts);
        Assert.Contains(" PAGE ", word.MainDocumentPart.FooterParts.Single().Footer!.Descendants<W.SimpleField>().Single().Instruction!.Value);
        // Pages 3 and 4 only continue the table: one page break, before page 2.
        Assert.Single(body.Descendants<W.Break>(), item => item.Type?.Value == W.BreakValues.Page);
    }

    [Fact]
    public async Task ExcelPutsEachTableOnItsOwnSheetOrEverythingOnOne()
    {
        using (var perTable = SpreadsheetDocument.Open(await Convert(OutputFormat.Excel), false))
        {
            Valid(perTable);
            // The sample holds one table, so one sheet per table means a single worksheet.
            var sheet = Assert.Single(perTable.WorkbookPart!.WorksheetParts);
            Assert.Equal(26, sheet.Worksheet!.Descendants<DocumentFormat.OpenXml.Spreadsheet.Row>().Count());
            Assert.Contains("Product 25", sheet.Worksheet.InnerText);
        }

        using var single = SpreadsheetDocument.Open(await Convert(OutputFormat.Excel, ExcelSheets.Single), false);
        Valid(single);
        var text = Assert.Single(single.WorkbookPart!.WorksheetParts).Worksheet!.InnerText;
        // Checks reading order on the single sheet: the title comes before the table's first row,
        // and its last row comes before the closing line.
        Assert.True(text.IndexOf("Annual Report 2026") < text.IndexOf("Product 1") && text.IndexOf("Product 25") < text.IndexOf("End of the table"));
    }

    [Fact]
    public async Task PowerPointMakesOneSlideAPageSizedToThePage()
    {
        using var slides = PresentationDocument.Open(await Convert(OutputFormat.PowerPoint), false);
        Valid(slides);
        var presentation = slides.PresentationPart!;

        Assert.Equal(4, presentation.SlideParts.Count());
        // Slide width is in EMUs, 12700 per point; A4's 595 pt is 7,556,500, and the range allows
        // one point either way.
        Assert.InRange(presentation.Presentation!.SlideSize!.Cx!.Value, 594 * 12700, 596 * 12700);
        var first = presentation.GetPartById(presentation.Presentation.SlideIdList!.Elements<DocumentFormat.OpenXml.Presentation.SlideId>().First().RelationshipId!) as SlidePart;
        Assert.Single(first!.ImageParts);
        Assert.Contains("Annual Report 2026", first.Slide!.InnerText);
    }

    [Theory]
    [InlineData(TableRules.None, false, false)]
    [InlineData(TableRules.Horizontal, true, false)]
    [InlineData(TableRules.Grid, true, true)]
    public void WordDrawsTheSourceRulesNoFurtherThanTheOptionAllows(TableRules option, bool horizontal, bool vertical)
    {
        // A grid of 5 rows of 4 cells, 110 pt wide, its header row filled; its rules are one path with a
        // subpath for each rule, and run well past the text, which sits 15 pt inside its cells.
        var pdf = TestPdf.Create(Path.Combine(_folder, "grid.pdf"), sheet =>
        {
            // The header fill 0x99CCFF covers the top row, 440 pt wide and 20 pt high from y 722,
            // and is later expected back as the first shading fill.
            sheet.Page.SetTextAndFillColor(0x99, 0xCC, 0xFF);
            sheet.Page.DrawRectangle(new PdfPoint(72, 722), 440, 20, 1, fill: true);
            sheet.Page.ResetColor();
            var path = sheet.Page.CurrentStream.Operations;
            void Rule(double x1, double y1, double x2, double y2)
            {
                path.Add(new BeginNewSubpath(x1, y1));
                path.Add(new AppendStraightLineSegment(x2, y2));
            }
            // Six horizontal rules at y 742, 722 … 642 from x 72 to 512, then five vertical ones
            // at x 72, 182, 292, 402 and 512; a single StrokePath paints them all.
            for (var r = 0; r <= 5; r++) Rule(72, 742 - r * 20, 512, 742 - r * 20);
            for (var c = 0; c <= 4; c++) Rule(72 + c * 110, 742, 72 + c * 110, 642);
            path.Add(StrokePath.Value);
            // Baselines sit "top" points below the page's top edge: row 0 at 114 gives y 728,
            // inside the header band between 742 and 722.
            for (var r = 0; r < 5; r++)
            for (var c = 0; c < 4; c++) sheet.Text(r == 0 ? $"Head {c}" : $"R{r} C{c}", 87 + c * 110, 114 + r * 20, bold: r == 0);
        });
        var document = new PdfDocumentReader().Extract(pdf, null, [], false, true);
        using var stream = new MemoryStream();
        new WordDocumentWriter().Write(document, stream, new WriteOptions { TableRules = option });

        using var word = WordprocessingDocument.Open(stream, false);
        var borders = word.MainDocumentPart!.Document!.Body!.Descendants<W.TableBorders>().Single();
        // With None neither the top nor the inside vertical border is Single, with Horizontal only
        // the top is, and with Grid both are.
        Assert.Equal(horizontal, borders.TopBorder!.Val!.Value == W.BorderValues.Single);
        Assert.Equal(vertical, borders.InsideVerticalBorder!.Val!.Value == W.BorderValues.Single);
        Assert.Equal("99CCFF", word.MainDocumentPart.Document.Body.Descendants<W.Shading>().First().Fill!.Value);
        // The last column is as wide as the grid's last cell, not as its text, and the table keeps
        // within the A4 page's margins.
        var columns = word.MainDocumentPart.Document.Body.Descendants<W.GridColumn>().Select(column => int.Parse(column.Width!.Value!)).ToList();
        // Every source cell is 110 pt wide, so the last column must be within 10% of the first.
        Assert.InRange(columns[^1], columns[0] * 0.9, columns[0] * 1.1);
        // Upper bound: A4's 595 pt less two 56.7 pt margins is 481.6 pt, which is 9632 twentieths.
        Assert.InRange(columns.Sum(), 9000, (595 - 2 * 56.7) * 20);
    }
}
