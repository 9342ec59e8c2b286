/*
 * Drives the tool panels end to end on the headless UI thread. Each test builds a PDF with TestPdf
 * and opens it through Ui.OpenTool. A FakeDialogs queue holds the save answers in the order runs
 * ask for them. The test then fires the panel's commands and reads the written files back: PdfPig
 * shows text and whether a password is needed, and PdfSharp shows rotation, permissions and
 * whether a password grants owner rights.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Threading;
using Avalonia.VisualTree;
using PdfSharp.Pdf.IO;
using TorveTec.App.Controls;
using TorveTec.App.Views.Compare;
using TorveTec.App.Views.Tools;
using TorveTec.App.ViewModels;
using TorveTec.App.ViewModels.Tools;
using TorveTec.Core.Tools;
using TorveTec.Core.Tools.Abstractions;
using TorveTec.Tests.Support;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Exceptions;

namespace TorveTec.Tests;

public class ToolsTests
{
    private readonly string _folder = TestPdf.Folder();

    /// <summary>
    /// Returns every page's text in page order. The tests below expect an encrypted file opened
    /// with no password to throw PdfDocumentEncryptedException.
    /// </summary>
    private static string[] Texts(string path, string? password = null)
    {
        using var document = PdfDocument.Open(path, new ParsingOptions { Password = password });
        return [.. document.GetPages().Select(page => page.Text)];
    }

    [Fact]
    public void TheToolsSectionShowsOneAreaAtATimeAndTheCardsWaitForADocument() => Ui.Run(async () =>
    {
        var vm = Ui.Main();
        var pane = new ToolsPane { DataContext = vm.Tools };
        var window = new Window { Content = pane, Width = 1200, Height = 800 };
        window.Show();
        // Runs pending dispatcher jobs first so visibility and templates follow the last command.
        // It then lists, in visual tree order, the type names of the area views inside the pane's
        // visible areas. A ToolPanel shows up as the ContentControl that hosts it.
        string[] Shown()
        {
            Dispatcher.UIThread.RunJobs();
            return [.. ((Panel)pane.Content!).Children.Where(area => area.IsVisible).SelectMany(area => area.GetVisualDescendants().Prepend(area))
                .Where(control => control is ToolCardsView or ToolResultView or CompareSelectionView or PageThumbnailGrid || control is ContentControl { Content: ToolPanel })
                .Select(control => control.GetType().Name)];
        }
        // Before any document is open only the Compare card is enabled, and the pane shows nothing
        // but the cards.
        Assert.All(vm.Tools.Cards, card => Assert.Equal(card.Entry == ToolEntry.Compare, card.IsEnabled));
        Assert.Equal(["ToolCardsView"], Shown());

        await vm.OpenFileAsync(TestPdf.Pages(Path.Combine(_folder, "doc.pdf"), "One", "Two"));
        Assert.All(vm.Tools.Cards, card => Assert.True(card.IsEnabled));
        vm.Tools.OpenToolCommand.Execute(vm.Tools.Cards.Single(card => card.Entry == ToolEntry.Pages));
        Assert.Equal(["ContentControl", "PageThumbnailGrid"], Shown());
        // Pages opens ready to save.
        Assert.True(pane.GetVisualDescendants().OfType<Button>().Single(button => Equals(button.Content, vm.Strings.SaveCopy)).IsEnabled);
        vm.Tools.BackToToolsCommand.Execute(null);

        // On Split's grid, which does not reorder, a touch held on a page toggles it within the
        // selection as it was, and a touch that scrolls away toggles nothing.
        vm.Tools.OpenToolCommand.Execute(vm.Tools.Cards.Single(card => card.Entry == ToolEntry.Split));
        Shown();
        var tiles = vm.Tools.Tiles;
        var pointer = new Pointer(Pointer.GetNextFreeId(), PointerType.Touch, true);
        // Raises a pointer event of the given kind on the first control bound to the tile, at (20,
        // 20 + down) from its corner in window coordinates. Presses and moves carry the left
        // button as held, and a release carries none. One shared touch pointer keeps each press,
        // move and release on the same contact.
        void Touch(PageTile tile, RoutedEvent kind, double down = 0)
        {
            var card = pane.GetVisualDescendants().OfType<Control>().First(control => control.DataContext == tile);
            var at = card.TranslatePoint(new Point(20, 20 + down), window)!.Value;
            var touch = new PointerPointProperties(kind == InputElement.PointerReleasedEvent ? RawInputModifiers.None : RawInputModifiers.LeftMouseButton, PointerUpdateKind.Other);
            card.RaiseEvent(kind == InputElement.PointerPressedEvent ? new PointerPressedEventArgs(card, pointer, window, at, 0, touch, KeyModifiers.None, 1)
                : kind == InputElement.PointerReleasedEvent ? new PointerReleasedEventArgs(card, pointer, window, at, 0, touch, KeyModifiers.None, MouseButton.Left)
                : new PointerEventArgs(kind, card, pointer, window, at, 0, touch, KeyModifiers.None));
        }
        (tiles[0].IsSelected, tiles[1].IsSelected) = (true, false);
        // Page 1 starts selected and page 2 not. Holding page 2 must add it without clearing page
        // 1, so the wait ends once both are selected.
        Touch(tiles[1], InputElement.PointerPressedEvent);
        await Ui.Until(() => tiles.All(tile => tile.IsSelected));
        Touch(tiles[1], InputElement.PointerReleasedEvent);
        // This touch moves 40 points down and is held 700 ms before release, yet the selection
        // must come out unchanged as [true, false].
        Touch(tiles[0], InputElement.PointerPressedEvent);
        Touch(tiles[0], InputElement.PointerMovedEvent, down: 40);
        await Task.Delay(700);
        Touch(tiles[0], InputElement.PointerReleasedEvent, down: 40);
        Assert.Equal([true, false], tiles.Select(tile => tile.IsSelected));
        vm.Tools.BackToToolsCommand.Execute(null);

        vm.Tools.OpenToolCommand.Execute(vm.Tools.Cards.Single(card => card.Entry == ToolEntry.Compare));
        Assert.Equal(["CompareSelectionView"], Shown());
        window.Close();
    });

    [Fact]
    public void SplitByRangesWritesProtectedPartsIntoTheFolder() => Ui.Run(async () =>
    {
        // Four one-line pages encrypted with pw. The only queued answer is the test folder, which
        // the split's folder picker receives.
        var pdf = TestPdf.Protect(TestPdf.Pages(Path.Combine(_folder, "book.pdf"), "P1", "P2", "P3", "P4"), "pw");
        var (vm, split) = await Ui.OpenTool<SplitPanel>(ToolEntry.Split, pdf, new FakeDialogs(_folder), "pw");

        // Two comma-separated ranges make a two-part plan, and the summary shows it as soon as the
        // text is set, before any run.
        split.RangesText = "1-2, 3-4";
        Assert.Equal(vm.Strings.SplitPlan(2), split.Summary);
        await split.RunCommand.ExecuteAsync(null);

        Assert.True(vm.Tools.HasResult);
        // Each part keeps the source's password: part 2 reads back with pw as pages 3 and 4, while
        // part 1 opened without a password throws.
        Assert.Equal(["P3", "P4"], Texts(Path.Combine(_folder, "protected-book_dividido_2.pdf"), "pw"));
        Assert.Throws<PdfDocumentEncryptedException>(() => Texts(Path.Combine(_folder, "protected-book_dividido_1.pdf")));
    });

    [Fact]
    public void PagesMovesAndTurnsTheSelectionAndSavesTheEditedCopy() => Ui.Run(async () =>
    {
        var output = Path.Combine(_folder, "edited.pdf");
        // The source has separate user and owner passwords and is opened with the user one, so the
        // panel works without owner rights.
        var pdf = TestPdf.Protect(TestPdf.Pages(Path.Combine(_folder, "three.pdf"), "One", "Two", "Three"), "user", owner: "owner");
        var (vm, pages) = await Ui.OpenTool<PageEditorPanel>(ToolEntry.Pages, pdf, new FakeDialogs(output), "user");
        var tiles = vm.Tools.Tiles;

        // A selection at the edge stays as it is.
        tiles[0].IsSelected = tiles[1].IsSelected = true;
        // Pages 1 and 2 are selected and page 1 is already first, so moving them earlier changes
        // nothing.
        pages.MoveBeforeCommand.Execute(null);
        Assert.Equal([1, 2, 3], tiles.Select(tile => tile.SourcePage));

        pages.SelectNoneCommand.Execute(null);
        tiles[2].IsSelected = true;
        // With only page 3 selected, each move shifts it one place earlier: 1,2,3 becomes 1,3,2
        // and then 3,1,2. Rotating right then turns that first page by 90 degrees.
        pages.MoveBeforeCommand.Execute(null);
        pages.MoveBeforeCommand.Execute(null);
        pages.RotateRightCommand.Execute(null);
        await pages.RunCommand.ExecuteAsync(null);

        using var document = PdfDocument.Open(output, new ParsingOptions { Password = "user" });
        Assert.Equal(["Three", "One", "Two"], document.GetPages().Select(page => page.Text));
        Assert.Equal(90, document.GetPage(1).Rotation.Value);
        // The open password of the copy holds no owner rights.
        Assert.Throws<PdfReaderException>(() => PdfReader.Open(output, "user", PdfDocumentOpenMode.Modify));
    });

    [Fact]
    public void DeletePagesFindsTheBlankPageAndRefusesToDeleteEverything() => Ui.Run(async () =>
    {
        var output = Path.Combine(_folder, "kept.pdf");
        var pdf = TestPdf.Create(Path.Combine(_folder, "gap.pdf"), sheet => sheet.Lines("One"), _ => { }, sheet => sheet.Lines("Three"));
        var (vm, delete) = await Ui.OpenTool<PageEditorPanel>(ToolEntry.Delete, pdf, new FakeDialogs(output));

        await delete.DetectBlankCommand.ExecuteAsync(null);
        Assert.Equal([2], vm.Tools.SelectedTiles.Select(tile => tile.SourcePage));
        delete.MarkCommand.Execute(null);
        Assert.Equal("2", delete.DeleteList);

        // A range over all three pages sets CannotDeleteEverything as soon as it is typed. The
        // copy written afterwards is still expected to lose only page 2.
        delete.DeleteList = "1-3";
        Assert.Equal(vm.Strings.CannotDeleteEverything, delete.Error);
        await delete.RunCommand.ExecuteAsync(null);

        Assert.Equal(["One", "Three"], Texts(output));
    });

    [Fact]
    public void EncryptProtectsACopyOfADocumentOpenedWithItsUserPassword() => Ui.Run(async () =>
    {
        var output = Path.Combine(_folder, "locked.pdf");
        var pdf = TestPdf.Protect(TestPdf.Pages(Path.Combine(_folder, "mine.pdf"), "Mine"), "user", owner: "owner");
        var (vm, encrypt) = await Ui.OpenTool<EncryptPanel>(ToolEntry.Encrypt, pdf, new FakeDialogs(output), "user");

        // The repeat lacks the final character, so the mismatch flag stays set until it is typed
        // in full.
        encrypt.Password = "n3w-Secret!";
        encrypt.Repeated = "n3w-Secret";
        Assert.True(encrypt.ShowMismatch);
        encrypt.Repeated = "n3w-Secret!";
        encrypt.AllowPrinting = false;
        await encrypt.RunCommand.ExecuteAsync(null);

        Assert.True(vm.Tools.HasResult, vm.Tools.Error);
        Assert.Throws<PdfDocumentEncryptedException>(() => Texts(output));
        Assert.Equal(["Mine"], Texts(output, "n3w-Secret!"));
        using var locked = PdfReader.Open(output, "n3w-Secret!", PdfDocumentOpenMode.Import);
        Assert.False(locked.SecuritySettings.PermitPrint);
        // With no owner password given, the open password holds no owner rights.
        Assert.Throws<PdfReaderException>(() => PdfReader.Open(output, "n3w-Secret!", PdfDocumentOpenMode.Modify));
    });

    [Fact]
    public void DecryptCountsWrongPasswordsButNotACancelledDialog() => Ui.Run(async () =>
    {
        var output = Path.Combine(_folder, "open.pdf");
        var pdf = TestPdf.Protect(TestPdf.Pages(Path.Combine(_folder, "shut.pdf"), "Shut"), "pw");
        // Only one save answer is queued. The first run consumes it, and the second finds the
        // queue empty, which FakeDialogs treats as a cancelled picker.
        var dialogs = new FakeDialogs(Path.Combine(_folder, "x.pdf"));
        var (vm, decrypt) = await Ui.OpenTool<DecryptPanel>(ToolEntry.Decrypt, pdf, dialogs, "pw");

        decrypt.Password = "wrong";
        await decrypt.RunCommand.ExecuteAsync(null);
        Assert.Equal(vm.Strings.AttemptsLeft(4), decrypt.Summary);
        decrypt.Password = "wrong";
        await decrypt.RunCommand.ExecuteAsync(null);   // the save dialog is cancelled
        // The cancelled run leaves the count at four, so a try counts only once a save target has
        // been picked.
        Assert.Equal(vm.Strings.AttemptsLeft(4), decrypt.Summary);
        // Four more wrong tries, each with its own queued save path, use up the remaining four and
        // leave the tool throttled with its run disabled.
        for (var attempt = 0; attempt < 4; attempt++)
        {
            dialogs.Answers.Enqueue(Path.Combine(_folder, "x.pdf"));
            decrypt.Password = "wrong";
            await decrypt.RunCommand.ExecuteAsync(null);
        }
        Assert.True(vm.Tools.PasswordThrottled);
        Assert.False(decrypt.CanRun);

        vm.Tools.ResetPasswordAttempts();
        dialogs.Answers.Enqueue(output);
        decrypt.Password = "pw";
        await decrypt.RunCommand.ExecuteAsync(null);
        Assert.Equal(["Shut"], Texts(output));
    });

    [Fact]
    public void ACancelledRunIsNotReportedAsADamagedDocument() => Ui.Run(async () =>
    {
        // Three hundred pages keep the run going long enough for the wait below to see IsWorking
        // before the cancel arrives.
        var pdf = TestPdf.Pages(Path.Combine(_folder, "long.pdf"), [.. Enumerable.Range(1, 300).Select(page => $"Page {page}")]);
        var (vm, split) = await Ui.OpenTool<SplitPanel>(ToolEntry.Split, pdf, new FakeDialogs(_folder));
        split.Single = true;

        var run = split.RunCommand.ExecuteAsync(null);
        await Ui.Until(() => vm.Tools.IsWorking);
        vm.Tools.CancelWorkCommand.Execute(null);
        await run;

        Assert.Null(split.Error);
        Assert.Null(vm.Tools.Error);
        Assert.False(vm.Tools.HasResult);

        // A split cancelled once its first part is written leaves none of its parts.
        var parts = Path.Combine(_folder, "parts");
        using var cancel = new CancellationTokenSource();
        // The progress callback cancels the token at its first report. The folder must exist
        // afterwards but hold no file, since GetFiles would throw on a missing folder.
        await Assert.ThrowsAnyAsync<OperationCanceledException>(() => new SplitTool().ExecuteAsync(
            new SplitRequest { SourcePath = pdf, Mode = SplitMode.SinglePages, OutputDirectory = parts }, new CancelOnReport(cancel), cancel.Token));
        Assert.Empty(Directory.GetFiles(parts));
    });

    private sealed class CancelOnReport(CancellationTokenSource cancel) : IProgress<double>
    {
        public void Report(double value) => cancel.Cancel();
    }
}
