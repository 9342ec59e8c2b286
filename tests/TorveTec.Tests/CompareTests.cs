using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Input;
using Avalonia.Threading;
using Avalonia.VisualTree;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Validation;
using TorveTec.App.Controls;
using TorveTec.App.ViewModels;
using TorveTec.App.ViewModels.Compare;
using TorveTec.App.ViewModels.Tools;
using TorveTec.App.Views.Compare;
using TorveTec.Core.Compare;
using TorveTec.Core.Compare.Models;
using TorveTec.Core.Models;
using TorveTec.Tests.Support;
using UglyToad.PdfPig;

namespace TorveTec.Tests;

/// <summary>
/// Each test gets a fresh folder from TestPdf.Folder(), so file names such as "a.pdf" are reused
/// across tests without clashing.
/// </summary>
public class CompareTests
{
    private readonly string _folder = TestPdf.Folder();

    /// <summary>
    /// Writes one PDF whose page holds one line per clause.
    /// </summary>
    private string Contract(string name, params string[] clauses) =>
        TestPdf.Create(Path.Combine(_folder, name), sheet => sheet.Lines(clauses));

    /// <summary>
    /// Nine numbered clauses. Revised is built from these so that each change kind occurs exactly
    /// once, which the (1, 1, 1, 1) count assertion relies on.
    /// </summary>
    private static readonly string[] Original =
    [
        "1. The tenant pays the rent monthly.",
        "2. The deposit is two months of rent.",
        "3. Pets are not allowed in the flat.",
        "4. Smoking is not allowed inside.",
        "5. The contract lasts one year.",
        "6. Either party may end it with notice.",
        "7. Repairs are paid by the owner.",
        "8. The rent rises once a year.",
        "9. Disputes go to the local court.",
    ];

    // Clause 4 deleted, a parking clause added, clause 8 modified, clause 2 moved to the end.
    private static readonly string[] Revised =
    [
        "1. The tenant pays the rent monthly.",
        "3. Pets are not allowed in the flat.",
        "5. The contract lasts one year.",
        "6. Either party may end it with notice.",
        "Parking is included with the flat.",
        "7. Repairs are paid by the owner.",
        "8. The rent rises twice a year.",
        "9. Disputes go to the local court.",
        "2. The deposit is two months of rent.",
    ];

    /// <summary>The Compare tool open in the Tools section, with the documents dropped on it.</summary>
    private static async Task<(MainViewModel Main, CompareSelectionViewModel Selection)> Choose(FakeDialogs? dialogs, params string[] paths)
    {
        // Opening the Compare card is what creates Tools.CompareSelection, so the null-forgiving
        // accesses below depend on this step.
        var vm = Ui.Main(dialogs);
        vm.Tools.OpenToolCommand.Execute(vm.Tools.Cards.Single(card => card.Entry == ToolEntry.Compare));
        // Paths are added one at a time, in the order given; every test passes the original or
        // unchanged document first.
        foreach (var path in paths) await vm.Tools.CompareSelection!.AddAsync(path);
        return (vm, vm.Tools.CompareSelection!);
    }

    [Fact]
    public void ComparingFindsEachKindOfChangeAndTheResultScreenJumpsToThem() => Ui.Run(async () =>
    {
        var (vm, selection) = await Choose(null, Contract("a.pdf", Original), Contract("b.pdf", Revised));
        await selection.CompareCommand.ExecuteAsync(null);

        var result = vm.Tools.Comparison!;
        Assert.True(vm.Tools.ShowsCompareResult);
        // Comparing the four counts as one tuple makes a failure report all of them together.
        Assert.Equal((1, 1, 1, 1), (result.Deleted, result.Added, result.Modified, result.Moved));
        // Changes are numbered from 1 to Total with no gap or repeat, in list order.
        Assert.Equal(Enumerable.Range(1, result.Total), result.Result.Changes.Select(change => change.Number));

        var view = new CompareResultView { DataContext = result };
        // At 1400 wide both documents show side by side. The same window narrowed to 700 below
        // switches to a single viewer.
        var window = new Window { Width = 1400, Height = 900, Content = view };
        window.Show();
        // Runs the pending layout so that visibility is checked after the view is arranged.
        Dispatcher.UIThread.RunJobs();
        Assert.All(view.GetVisualDescendants().OfType<CompareDocumentView>(), side => Assert.True(side.IsEffectivelyVisible));
        var added = result.Rows.Single(row => row.Kind == ChangeKind.Added);
        result.SelectChangeCommand.Execute(added);
        // The added clause exists only in B, so the selected highlight must appear among B's
        // slots.
        Assert.Contains(result.SlotsB.SelectMany(slot => slot.Highlights), highlight => highlight.IsSelected && highlight.Kind == ChangeKind.Added);

        // A new comparison in the same view opens at its first change, on page 2 of both documents.
        var (next, again) = await Choose(null, TestPdf.Pages(Path.Combine(_folder, "three-a.pdf"), "One", "Two", "Three"),
            TestPdf.Pages(Path.Combine(_folder, "three-b.pdf"), "One", "Changed", "Three"));
        await again.CompareCommand.ExecuteAsync(null);
        view.DataContext = next.Tools.Comparison;
        // The label is expected twice, once per side, because both documents open on page 2 of 3.
        await Ui.Until(() => view.GetVisualDescendants().OfType<TextBlock>().Count(text => text.Text == next.Strings.PageOf(2, 3)) == 2);
        // Scrolled by hand, then one more of other length, whose first change is a line added on B's
        // page 3: A's new pages do not push B back from that page, while a scroll by hand moves both.
        CompareDocumentView Side(string name) => view.GetVisualDescendants().OfType<CompareDocumentView>().Single(side => side.Name == name);
        var (scrollA, scrollB) = (Side("ViewA").GetVisualDescendants().OfType<ScrollViewer>().First(), Side("ViewB").GetVisualDescendants().OfType<ScrollViewer>().First());
        var offsetB = scrollB.Offset.Y;
        scrollA.Offset = scrollA.Offset.WithY(scrollA.Offset.Y + 40);
        Dispatcher.UIThread.RunJobs();
        // Precision 1 compares to one decimal place, which allows for layout rounding.
        Assert.Equal(offsetB + 40, scrollB.Offset.Y, 1);
        // Ctrl+wheel over a pane that scrolls zooms both one step and scrolls neither.
        var (scale, offsets) = (next.Tools.Comparison!.Scale, (scrollA.Offset.Y, scrollB.Offset.Y));
        // Vector(0, 1) is a single wheel notch. The point lies inside B's pane, so the event lands
        // on a pane that can scroll.
        window.MouseWheel(Side("ViewB").TranslatePoint(new Point(200, 300), window)!.Value, new Vector(0, 1), RawInputModifiers.Control);
        Dispatcher.UIThread.RunJobs();
        // One step multiplies the scale by 1.1, and both offsets stay exactly as they were.
        Assert.Equal((scale * 1.1, offsets), (next.Tools.Comparison.Scale, (scrollA.Offset.Y, scrollB.Offset.Y)));
        var pages = new[] { "One", "Two", "Three", "Four", "Five", "Six" };
        var (sixth, third) = await Choose(null, TestPdf.Pages(Path.Combine(_folder, "six-a.pdf"), pages),
            TestPdf.Create(Path.Combine(_folder, "six-b.pdf"), [.. pages.Select(text => (Action<Sheet>)(sheet => sheet.Lines(text == "Three" ? [text, "A line added here."] : [text])))]));
        await third.CompareCommand.ExecuteAsync(null);
        Assert.Equal(0, sixth.Tools.Comparison!.Selected!.Change.FirstPageA);
        view.DataContext = sixth.Tools.Comparison;
        var labelB = Side("ViewB").GetVisualDescendants().OfType<TextBlock>();
        await Ui.Until(() => labelB.Any(text => text.Text == sixth.Strings.PageOf(3, 6)));
        // Waits so that any late scroll has time to move B off page 3 before the label is checked
        // again.
        await Task.Delay(500);
        Assert.Contains(labelB, text => text.Text == sixth.Strings.PageOf(3, 6));
        view.DataContext = result;
        window.Width = 700;
        Dispatcher.UIThread.RunJobs();
        Assert.True(result.IsNarrow);
        // In narrow mode only one viewer shows; "new" selects B and hides A.
        result.ShowTabCommand.Execute("new");
        Assert.True(result.ShowsViewerB && !result.ShowsViewerA);
        window.Close();
    });

    [Fact]
    public void AProtectedDocumentIsUnlockedTheSameFileIsRefusedAndOptionsHideAChange() => Ui.Run(async () =>
    {
        var a = Contract("a.pdf", "Hello world, this is the text.");
        // B differs from A only in letter case, so with IgnoreCase on the comparison finds no
        // change.
        var b = TestPdf.Protect(Contract("b.pdf", "HELLO WORLD, this is the text."), "pw");
        var (vm, selection) = await Choose(null, a, b);

        Assert.True(selection.SlotB.NeedsPassword);
        // Comparing stays disabled while B is still locked.
        Assert.False(selection.CompareCommand.CanExecute(null));
        selection.SlotB.Password = "bad";
        await selection.UnlockBCommand.ExecuteAsync(null);
        Assert.Equal(vm.Strings.WrongPassword, selection.SlotB.Error);
        selection.SlotB.Password = "pw";
        await selection.UnlockBCommand.ExecuteAsync(null);
        Assert.True(selection.SlotB.IsLoaded);
        Assert.True(selection.CompareCommand.CanExecute(null));

        selection.IgnoreCase = true;
        await selection.CompareCommand.ExecuteAsync(null);
        Assert.True(vm.Tools.Comparison!.AreIdentical);

        // Passing the same path on both sides is refused with an error on the selection and
        // produces no comparison.
        var (_, same) = await Choose(null, a, a);
        await same.CompareCommand.ExecuteAsync(null);
        Assert.Equal(vm.Strings.CompareSameFile, same.Error);
    });

    [Fact]
    public void TheReportExportsAsAnnotatedPdfWordAndMarkdown() => Ui.Run(async () =>
    {
        var (pdf, docx, md) = (Path.Combine(_folder, "r.pdf"), Path.Combine(_folder, "r.docx"), Path.Combine(_folder, "r.md"));
        // Distinct user and owner passwords. B is unlocked with the user password, and the
        // exported report opens with that same password.
        var b = TestPdf.Protect(Contract("b.pdf", Revised), "user", owner: "owner");
        // The fake dialogs receive the three output paths in the order the exports below run.
        var (vm, selection) = await Choose(new FakeDialogs(pdf, docx, md), Contract("a.pdf", Original), b);
        // Every option on: the cover's options line is long.
        selection.IgnoreCase = selection.IgnorePunctuation = true;
        selection.SlotB.Password = "user";
        await selection.UnlockBCommand.ExecuteAsync(null);
        await selection.CompareCommand.ExecuteAsync(null);
        var result = vm.Tools.Comparison!;

        await result.ExportPdfCommand.ExecuteAsync(null);
        await result.ExportDocxCommand.ExecuteAsync(null);
        await result.ExportMarkdownCommand.ExecuteAsync(null);

        Assert.Null(result.Error);
        using (var report = PdfDocument.Open(pdf, new ParsingOptions { Password = "user" }))
        {
            // The report has two pages: a cover, and a second page carrying one annotation per
            // change.
            Assert.Equal(2, report.NumberOfPages);
            Assert.Contains(result.L.CompareChangesCount(result.Total).Split(' ')[1], report.GetPage(1).Text, StringComparison.OrdinalIgnoreCase);
            Assert.Equal(result.Total, report.GetPage(2).GetAnnotations().Count());
            var cover = report.GetPage(1);
            // Every letter ends within the cover's width, so the long options line stays on the
            // page.
            Assert.All(cover.Letters, letter => Assert.InRange(letter.EndBaseLine.X, 0, cover.Width));
        }
        using (var word = WordprocessingDocument.Open(docx, false))
        {
            Assert.Empty(new OpenXmlValidator().Validate(word));
            var rows = word.MainDocumentPart!.Document!.Body!.Descendants<DocumentFormat.OpenXml.Wordprocessing.Table>().Last().Elements<DocumentFormat.OpenXml.Wordprocessing.TableRow>().ToList();
            // The last table has a header row plus one row per change, with six cells per row.
            Assert.Equal(result.Total + 1, rows.Count);
            Assert.Equal(6, rows[0].Elements<DocumentFormat.OpenXml.Wordprocessing.TableCell>().Count());
        }
        // A Markdown separator row for six columns, where the first, third and fourth are
        // right-aligned.
        Assert.Contains("|---:|---|---:|---:|---|---|", File.ReadAllText(md));
    });

    [Fact]
    public void TheNormalizerFoldsWhatTheOptionsIgnoreAndEnglishPageLabelsAreRunningContent()
    {
        var all = new CompareOptions { IgnoreTypography = true, IgnoreCase = true, IgnorePunctuation = true };
        // With every option on, curly quotes, the dash, letter case and the trailing full stop all
        // fold away.
        Assert.Equal(TextNormalizer.Word("“Rent”—due.", all), TextNormalizer.Word("\"rent\"-due", all));
        Assert.NotEqual(TextNormalizer.Word("Rent", new CompareOptions()), TextNormalizer.Word("rent", new CompareOptions()));
        // Spaces and tabs compare as equal even with default options.
        Assert.Equal(TextNormalizer.Word("due now", new CompareOptions()), TextNormalizer.Word("due\tnow", new CompareOptions()));

        ComparedLine Line(int page, string text, double top) =>
            new() { Page = page, Text = text, Box = new PdfRect(72, top, 100, 10), Words = [] };
        // Three A4-sized pages. Each has a body line at 300 and a "Page n of 3" line at 800, and
        // Mark is expected to flag the latter on all 3.
        var pages = Enumerable.Range(1, 3).Select(n => new ComparedPage
        {
            Number = n, Width = 595, Height = 842,
            Lines = [Line(n, "Body text " + n, 300), Line(n, $"Page {n} of 3", 800)],
        }).ToList();
        Assert.Equal(3, HeaderFooterDetector.Mark(pages));
        Assert.All(pages, page => Assert.True(page.Lines[1].IsRunningContent && !page.Lines[0].IsRunningContent));
    }
}
