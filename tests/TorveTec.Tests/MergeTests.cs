/*
 * Exercises merging both through the main view model and through PdfMergeService directly. The
 * screen test picks four files through FakeDialogs, unlocks the two protected ones one password at
 * a time, reorders and removes items, merges, and reads the output's page texts back with PdfPig
 * to check the final order. The other tests check that a single document is refused, and that the
 * service rejects an output path equal to a source and a wrong password without leaving a file
 * behind.
 */
using TorveTec.Core;
using TorveTec.Core.Services;
using TorveTec.Tests.Support;
using UglyToad.PdfPig;

namespace TorveTec.Tests;

public class MergeTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test writes into its own new temporary
    /// folder.
    /// </summary>
    private readonly string _folder = TestPdf.Folder();

    /// <summary>
    /// Returns the text of each page in page order; the file is opened without a password.
    /// </summary>
    private static string[] PageTexts(string path)
    {
        using var document = PdfDocument.Open(path);
        return [.. document.GetPages().Select(page => page.Text)];
    }

    [Fact]
    public void TheMergeScreenJoinsTheListInItsOrderWithAProtectedDocument() => Ui.Run(async () =>
    {
        var a = TestPdf.Pages(Path.Combine(_folder, "a.pdf"), "A1", "A2");
        var b = TestPdf.Protect(TestPdf.Pages(Path.Combine(_folder, "b.pdf"), "B1"), "pw");
        var c = TestPdf.Pages(Path.Combine(_folder, "c.pdf"), "C1");
        var d = TestPdf.Protect(TestPdf.Pages(Path.Combine(_folder, "d.pdf"), "D1"), "pw");
        var output = Path.Combine(_folder, "merged.pdf");
        // The pick order is a, b, d, c, where b and d are the protected copies named
        // protected-b.pdf and protected-d.pdf.
        var vm = Ui.Main(new FakeDialogs(new[] { a, b, d, c }, output));

        // The protected documents of the pick wait for their passwords in turn; the others are added.
        await vm.AddDocumentsCommand.ExecuteAsync(null);
        // Both protected files are named in the error, one per line, in pick order.
        Assert.Equal(vm.Strings.FileNeedsPassword("protected-b.pdf") + Environment.NewLine + vm.Strings.FileNeedsPassword("protected-d.pdf"), vm.MergeError);
        Assert.Equal(["a.pdf", "c.pdf"], vm.MergeItems.Select(item => item.FileName));
        vm.MergePassword = "nope";
        await vm.UnlockMergeCommand.ExecuteAsync(null);
        Assert.Equal(vm.Strings.WrongPassword, vm.MergeError);
        vm.MergePassword = "pw";
        await vm.UnlockMergeCommand.ExecuteAsync(null);
        Assert.Equal(vm.Strings.FileNeedsPassword("protected-d.pdf"), vm.MergeError);
        vm.MergePassword = "pw";
        await vm.UnlockMergeCommand.ExecuteAsync(null);
        Assert.False(vm.MergeAsksPassword);
        // Unlocked documents take their place in the pick order rather than being appended.
        Assert.Equal(["a.pdf", "protected-b.pdf", "protected-d.pdf", "c.pdf"], vm.MergeItems.Select(item => item.FileName));

        // Trace: a, b, d, c; moving d up gives a, d, b, c; removing a gives d, b, c; moving d down
        // gives b, d, c, so the merge yields pages B1, D1, C1.
        vm.MoveUpCommand.Execute(vm.MergeItems[2]);
        vm.RemoveFromMergeCommand.Execute(vm.MergeItems[0]);
        vm.MoveDownCommand.Execute(vm.MergeItems[0]);
        await vm.MergeCommand.ExecuteAsync(null);

        // Three documents of one page each give three and three.
        Assert.Equal(vm.Strings.MergedSummary(3, 3), vm.MergeResult);
        Assert.Equal(["B1", "D1", "C1"], PageTexts(output));
    });

    [Fact]
    public void TheMergeScreenNeedsTwoDocuments() => Ui.Run(async () =>
    {
        var vm = Ui.Main(new FakeDialogs((object)new[] { TestPdf.Pages(Path.Combine(_folder, "one.pdf"), "One") }));
        await vm.AddDocumentsCommand.ExecuteAsync(null);

        await vm.MergeCommand.ExecuteAsync(null);

        Assert.Equal(vm.Strings.MergeNeedsTwo, vm.MergeError);
        Assert.Null(vm.MergeResult);
    });

    [Fact]
    public async Task TheServiceRefusesToWriteOverASourceOrToOpenWithAWrongPassword()
    {
        var a = TestPdf.Pages(Path.Combine(_folder, "a.pdf"), "A");
        var b = TestPdf.Protect(TestPdf.Pages(Path.Combine(_folder, "b.pdf"), "B"), "pw");
        var service = new PdfMergeService();

        await Assert.ThrowsAsync<PdfOutputIsSourceException>(() => service.MergeAsync([new(a), new(b, "pw")], a));
        await Assert.ThrowsAsync<PdfIncorrectPasswordException>(() => service.MergeAsync([new(a), new(b, "bad")], Path.Combine(_folder, "x.pdf")));
        // The failed merge leaves no file at the output path.
        Assert.False(File.Exists(Path.Combine(_folder, "x.pdf")));
    }
}
