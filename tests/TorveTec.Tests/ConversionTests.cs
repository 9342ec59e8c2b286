using System.Text;
using TorveTec.App.ViewModels;
using TorveTec.Core;
using TorveTec.Core.Models;
using TorveTec.Core.Pdf;
using TorveTec.Core.Services;
using TorveTec.Tests.Support;

namespace TorveTec.Tests;

public class ConversionTests
{
    private readonly string _folder = TestPdf.Folder();
    /// <summary>
    /// xUnit creates a new instance of the class for each test, so every test gets its own service
    /// and folder.
    /// </summary>
    private readonly ConversionService _service = new();

    private async Task<string> Convert(string source, OutputFormat format, IReadOnlyList<int>? pages = null)
    {
        var output = Path.Combine(_folder, "out" + format.Extension());
        // An empty page list converts every page, which the whole-report tests rely on.
        await _service.ConvertAsync(new ConversionRequest { SourcePath = source, Format = format, OutputPath = output, Pages = pages ?? [] });
        return File.ReadAllText(output);
    }

    [Fact]
    public async Task TextKeepsColumnsInOrderJoinsTheTableAndDropsPageLabels()
    {
        var text = await Convert(Samples.Report(_folder), OutputFormat.Text);

        // On the two-column page, the left column is read to its end before the right one starts.
        // The text is passed as the failure message.
        Assert.True(text.IndexOf("Left column line 7") < text.IndexOf("Right column line 0"), text);
        Assert.Contains("Product 12\t36\t84.00", text);
        // One table: its header once, the rows of three pages in order.
        Assert.Equal(1, CountOf(text, "Item\tQuantity\tPrice"));
        Assert.True(text.IndexOf("Product 10\t") < text.IndexOf("Product 11\t") && text.IndexOf("Product 20\t") < text.IndexOf("Product 21\t"));
        Assert.DoesNotContain("Page 1 of 4", text);
    }

    [Fact]
    public async Task HtmlHasTheTitleHeadingsTableHeaderAndImagesWithTextEscaped()
    {
        var html = await Convert(Samples.Report(_folder), OutputFormat.Html);

        Assert.Contains("<title>report.pdf</title>", html);
        Assert.Contains("<h1>Annual Report 2026</h1>", html);
        Assert.Contains(">1. Introduction</h", html);
        Assert.Contains("<th>Item</th><th>Quantity</th><th>Price</th>", html);
        Assert.Contains("<td>Product 25</td>", html);
        Assert.Contains("<img src=\"data:image/png;base64,", html);
        // "&", "<" and ">" in body text are escaped.
        Assert.Contains("year &amp; its &lt;results&gt;.", html);
    }

    [Fact]
    public async Task ARangeConvertsOnlyItsPages()
    {
        var text = await Convert(TestPdf.Pages(Path.Combine(_folder, "three.pdf"), "Alpha page", "Beta page", "Gamma page"), OutputFormat.Text, [2, 3]);

        Assert.DoesNotContain("Alpha", text);
        Assert.Contains("Beta page", text);
        Assert.Contains("Gamma page", text);
    }

    [Fact]
    public async Task ACancelledRunLeavesNoFile()
    {
        var output = Path.Combine(_folder, "cancelled.txt");
        using var cancel = new CancellationTokenSource();
        // The token is cancelled before the call starts. The prefix match also catches any output
        // written under a longer name.
        cancel.Cancel();

        await Assert.ThrowsAnyAsync<OperationCanceledException>(() => _service.ConvertAsync(
            new ConversionRequest { SourcePath = Samples.Report(_folder), Format = OutputFormat.Text, OutputPath = output }, null, cancel.Token));
        Assert.Empty(Directory.GetFiles(_folder, "cancelled*"));
    }

    [Fact]
    public async Task TheErrorsAreTheirOwn()
    {
        var source = TestPdf.Pages(Path.Combine(_folder, "doc.pdf"), "Text");
        // A page with nothing drawn on it has no text, so the error reports a PageCount of 1.
        var scan = TestPdf.Create(Path.Combine(_folder, "scan.pdf"), _ => { });
        Task Run(string from, string to) => _service.ConvertAsync(new ConversionRequest { SourcePath = from, Format = OutputFormat.Text, OutputPath = to });

        await Assert.ThrowsAsync<PdfOutputIsSourceException>(() => Run(source, source));
        Assert.Equal(1, (await Assert.ThrowsAsync<PdfNoTextException>(() => Run(scan, Path.Combine(_folder, "scan.txt")))).PageCount);
        // The "missing" folder does not exist, so writing fails with the WriteFailed problem.
        var failed = await Assert.ThrowsAsync<PdfConversionException>(() => Run(source, Path.Combine(_folder, "missing", "doc.txt")));
        Assert.Equal(PdfProblem.WriteFailed, failed.Problem);
    }

    [Fact]
    public void TheMainScreenConvertsIntoTheChosenFolderAndRefusesABadRange() => Ui.Run(async () =>
    {
        var vm = Ui.Main(new FakeDialogs(_folder));
        await vm.OpenFileAsync(TestPdf.Pages(Path.Combine(_folder, "screen.pdf"), "One", "Two"));
        vm.Formats.Single(choice => choice.Format == OutputFormat.Html).IsSelected = true;
        vm.Formats[0].IsSelected = false;
        await vm.BrowseCommand.ExecuteAsync(null);

        vm.AllPages = false;
        // The document has two pages, so a range running to 9 is refused.
        vm.PageRange = "2-9";
        await vm.ConvertCommand.ExecuteAsync(null);
        Assert.Equal(vm.Strings.RangeInvalid, vm.RangeError);

        vm.PageRange = "2";
        await vm.ConvertCommand.ExecuteAsync(null);
        Assert.Equal(MainScreen.Result, vm.Screen);
        Assert.Equal("screen.html", vm.ResultName);
        Assert.Contains("Two", File.ReadAllText(Path.Combine(_folder, "screen.html")));
        // Searching for ">One<" shows that page 1's text is not present as element content.
        Assert.DoesNotContain(">One<", File.ReadAllText(Path.Combine(_folder, "screen.html")));
    });

    [Fact]
    public void PageRangesParseIntoPagesGroupsAndBack()
    {
        // Pages come back sorted with duplicates removed: "7, 1-3, 2" becomes [1, 2, 3, 7].
        Assert.True(PageRangeParser.TryParse("7, 1-3, 2", 10, out var pages, out _));
        Assert.Equal([1, 2, 3, 7], pages);
        Assert.True(PageRangeParser.TryParseGroups("1-3, 4-8, 9", 10, out var groups, out _));
        // Each entry keeps its own size: 1-3 gives 3, 4-8 gives 5, and 9 gives 1.
        Assert.Equal([3, 5, 1], groups.Select(group => group.Count));
        // Page 0, a reversed range, a page beyond the count of 10, and non-numbers are all
        // refused.
        Assert.False(PageRangeParser.TryParse("0-2", 10, out _, out _));
        Assert.False(PageRangeParser.TryParse("5-3", 10, out _, out _));
        Assert.False(PageRangeParser.TryParse("11", 10, out _, out _));
        Assert.False(PageRangeParser.TryParse("a-b", 10, out _, out _));
        // Describe sorts the pages and collapses runs, so [10, 1, 2, 3, 7, 9] becomes "1-3, 7,
        // 9-10".
        Assert.Equal("1-3, 7, 9-10", PageRangeParser.Describe([10, 1, 2, 3, 7, 9]));
        // Five pages in chunks of two give 2, 2 and 1; the last chunk holds the remainder.
        Assert.Equal([2, 2, 1], PageRangeParser.InChunks(5, 2).Select(chunk => chunk.Count));
    }

    [Fact]
    public void ExtractionFindsTheTableOverThreePagesAndThePageNumbers()
    {
        var document = new PdfDocumentReader().Extract(Samples.Report(_folder), null, [], includeImages: true, keepTables: true);

        var table = Assert.Single(document.Pages[1].Tables);
        // Pages is zero-based. The second page holds the whole 26-row table, and the two pages
        // after it are marked as flowing from it.
        Assert.Equal(26, table.Rows.Count);
        Assert.True(table.HasHeader);
        Assert.Equal(3, table.ColumnCount);
        Assert.Empty(document.Pages[2].Tables);
        Assert.True(document.Pages[2].FlowsFromPreviousPage && document.Pages[3].FlowsFromPreviousPage);
        Assert.True(document.Furniture.ShowPageNumbers);
        Assert.Null(document.Furniture.FooterText);
        Assert.True(document.Pages[0].FlowsInColumns);
        Assert.Equal(1, document.ImageCount);
        Assert.Equal(BlockKind.Heading, document.Pages[0].Blocks[0].Kind);

        // A table that text follows ends there: a table opening the next page is another one.
        var two = new PdfDocumentReader().Extract(TestPdf.Create(Path.Combine(_folder, "two.pdf"),
            s => { Samples.Table(s, 1, 5, 100); s.Text("Text after the first table.", 72, 300); }, s => Samples.Table(s, 1, 5, 100)),
            null, [], includeImages: false, keepTables: true);
        // Each page keeps its own table because text ends the first one.
        Assert.Equal([1, 1], two.Pages.Select(page => page.Tables.Count));
        // A list marker in digits of another script is no list number.
        Assert.Single(ParagraphBuilder.Build([new LineInfo { Text = "١ Introduction", Left = 72, Right = 200, FontSize = 11 }], 11, 595));
    }

    /// <summary>
    /// The removed length divided by the part's length gives the number of non-overlapping
    /// occurrences. For example, 30 characters holding two 5-character parts give (30 - 20) / 5 =
    /// 2.
    /// </summary>
    private static int CountOf(string text, string part) => (text.Length - text.Replace(part, "").Length) / part.Length;
}
