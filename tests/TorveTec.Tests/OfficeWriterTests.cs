using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Validation;
using TorveTec.Core.Models;
using TorveTec.Core.Services;
using TorveTec.Core.Writers;
using TorveTec.Tests.Support;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace TorveTec.Tests;

public class OfficeWriterTests
{
    private readonly string _folder = TestPdf.Folder();

    private async Task<string> Convert(OutputFormat format, ExcelSheets sheets = ExcelSheets.PerTable)
    {
        var output = Path.Combine(_folder, "report" + format.Extension());
        await new ConversionService().ConvertAsync(new ConversionRequest
        {
            SourcePath = Samples.Report(_folder), Format = format, OutputPath = output, ExcelSheets = sheets,
        });
        return output;
    }

    private static void Valid(OpenXmlPackage package) => Assert.Empty(new OpenXmlValidator().Validate(package));

    [Fact]
    public async Task WordHasTheHeadingsTableImageAndPageNumbersAndFlowsTheTable()
    {
        using var word = WordprocessingDocument.Open(await Convert(OutputFormat.Word), false);
        Valid(word);
        var body = word.MainDocumentPart!.Document!.Body!;

        Assert.Contains(body.Descendants<W.ParagraphStyleId>(), style => style.Val == "Heading1");
        var table = Assert.Single(body.Descendants<W.Table>());
        Assert.Equal(26, table.Elements<W.TableRow>().Count());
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
            var sheet = Assert.Single(perTable.WorkbookPart!.WorksheetParts);
            Assert.Equal(26, sheet.Worksheet!.Descendants<DocumentFormat.OpenXml.Spreadsheet.Row>().Count());
            Assert.Contains("Product 25", sheet.Worksheet.InnerText);
        }

        using var single = SpreadsheetDocument.Open(await Convert(OutputFormat.Excel, ExcelSheets.Single), false);
        Valid(single);
        var text = Assert.Single(single.WorkbookPart!.WorksheetParts).Worksheet!.InnerText;
        Assert.True(text.IndexOf("Annual Report 2026") < text.IndexOf("Product 1") && text.IndexOf("Product 25") < text.IndexOf("End of the table"));
    }

    [Fact]
    public async Task PowerPointMakesOneSlideAPageSizedToThePage()
    {
        using var slides = PresentationDocument.Open(await Convert(OutputFormat.PowerPoint), false);
        Valid(slides);
        var presentation = slides.PresentationPart!;

        Assert.Equal(4, presentation.SlideParts.Count());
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
        var document = new ExtractedDocument
        {
            SourceFileName = "grid.pdf",
            Pages = [new ExtractedPage { Number = 1, Width = 595, Height = 842, Tables = [new ExtractedTable
            {
                Rows = [["A", "B"], ["1", "2"]], ColumnWidths = [100, 100], HasHeader = true, HeaderRows = 1,
                Rules = TableRules.Grid, HeaderFillArgb = 0xFFDDEEFF,
            }] }],
        };
        using var stream = new MemoryStream();
        new WordDocumentWriter().Write(document, stream, new WriteOptions { TableRules = option });

        using var word = WordprocessingDocument.Open(stream, false);
        var borders = word.MainDocumentPart!.Document!.Body!.Descendants<W.TableBorders>().Single();
        Assert.Equal(horizontal, borders.TopBorder!.Val!.Value == W.BorderValues.Single);
        Assert.Equal(vertical, borders.InsideVerticalBorder!.Val!.Value == W.BorderValues.Single);
        Assert.Equal("DDEEFF", word.MainDocumentPart.Document.Body.Descendants<W.Shading>().First().Fill!.Value);
    }
}
