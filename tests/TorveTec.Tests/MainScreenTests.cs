using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Input;
using Avalonia.Input.Platform;
using Avalonia.Threading;
using Avalonia.VisualTree;
using TorveTec.App.Controls;
using TorveTec.App.ViewModels;
using TorveTec.App.Views;
using TorveTec.Tests.Support;

namespace TorveTec.Tests;

public class MainScreenTests
{
    private readonly string _folder = TestPdf.Folder();

    [Fact]
    public void OpeningShowsTheDetailsAndPagesAndHandsTheDocumentToTheTools() => Ui.Run(async () =>
    {
        var pdf = TestPdf.Pages(Path.Combine(_folder, "report.pdf"), "First page", "Second page");
        var vm = Ui.Main(new FakeDialogs(pdf));

        await vm.OpenPdfCommand.ExecuteAsync(null);

        Assert.Equal(MainScreen.Document, vm.Screen);
        Assert.Equal("2", vm.PagesText);
        Assert.Equal(vm.Strings.Yes, vm.ExtractableText);
        Assert.Equal(vm.Strings.No, vm.ProtectedText);
        Assert.True(vm.Tools.HasDocument);
        Assert.Equal(pdf, vm.Recent[0].Path);
        await Ui.Until(() => vm.Pages.All(page => page.Preview is not null));
        Assert.Contains(vm.Pages[1].Preview!.Words, word => word.Text == "Second");
    });

    [Fact]
    public void AProtectedDocumentAsksForItsPasswordAndRefusesAWrongOne() => Ui.Run(async () =>
    {
        var pdf = TestPdf.Protect(TestPdf.Pages(Path.Combine(_folder, "secret.pdf"), "Secret"), "s3cret");
        var vm = Ui.Main();
        // Three hundred pages keep the conversion running while the next file is opened.
        await vm.OpenFileAsync(TestPdf.Pages(Path.Combine(_folder, "open.pdf"), [.. Enumerable.Range(1, 300).Select(page => $"Open {page}")]));

        // Opened while another document is open and converting: the conversion stops, leaving no file,
        // and once it has ended the card still shows, not the old document or its result.
        var converting = vm.ConvertCommand.ExecuteAsync(null);
        Assert.Equal(MainScreen.Converting, vm.Screen);
        await vm.OpenFileAsync(pdf);
        await converting;
        Assert.Equal(MainScreen.Password, vm.Screen);
        Assert.Null(vm.Notice);
        // Only the three input files remain, so the stopped conversion left no output.
        Assert.Equal(["open.pdf", "protected-secret.pdf", "secret.pdf"], Directory.GetFiles(_folder).Select(Path.GetFileName).Order());
        // Until it is unlocked, neither the main screen nor the tools hold a document.
        Assert.False(vm.HasDocument || vm.Tools.HasDocument);
        Assert.Contains("protected-secret.pdf", vm.PasswordPrompt);

        vm.Password = "wrong";
        await vm.UnlockCommand.ExecuteAsync(null);
        Assert.Equal(MainScreen.Password, vm.Screen);
        Assert.Equal(vm.Strings.WrongPassword, vm.PasswordError);

        vm.Password = "s3cret";
        await vm.UnlockCommand.ExecuteAsync(null);
        Assert.Equal(MainScreen.Document, vm.Screen);
        Assert.Equal(vm.Strings.Yes, vm.ProtectedText);
        Assert.Equal("s3cret", vm.Tools.Password);
    });

    [Fact]
    public void ADamagedFileOffersRetryAndAScanDisablesEveryFormat() => Ui.Run(async () =>
    {
        var damaged = Path.Combine(_folder, "damaged.pdf");
        // The file starts like a PDF but is not one, which leads to the Damaged screen.
        File.WriteAllText(damaged, "%PDF-1.7 this is not a PDF");
        var scan = TestPdf.Create(Path.Combine(_folder, "scan.pdf"),
            sheet => sheet.Page.AddPng(TestPdf.Png(40, 40, 90, 90, 90), new UglyToad.PdfPig.Core.PdfRectangle(72, 400, 500, 800)));
        var vm = Ui.Main();

        await vm.OpenFileAsync(damaged);
        Assert.Equal(MainScreen.Damaged, vm.Screen);
        Assert.Equal(vm.Strings.DamagedBody, vm.ErrorBody);

        await vm.OpenFileAsync(scan);
        Assert.True(vm.NoText);
        Assert.All(vm.Formats, format => Assert.False(format.IsEnabled));
        Assert.Null(vm.SelectedFormat);
    });

    [Fact]
    public void RemovingTheFileEmptiesTheScreenAndTheRecentListReopensIt() => Ui.Run(async () =>
    {
        var pdf = TestPdf.Pages(Path.Combine(_folder, "again.pdf"), [.. Enumerable.Range(1, 300).Select(page => $"Again {page}")]);
        var vm = Ui.Main();
        await vm.OpenFileAsync(pdf);

        // Removed while converting: the conversion stops, leaving no file, and its end keeps the empty screen.
        var converting = vm.ConvertCommand.ExecuteAsync(null);
        // Runs while the conversion above is still in progress.
        vm.RemoveFileCommand.Execute(null);
        await converting;
        Assert.Equal(MainScreen.Empty, vm.Screen);
        // Only the source file remains, so no partial output is left behind.
        Assert.Equal(["again.pdf"], Directory.GetFiles(_folder).Select(Path.GetFileName));
        Assert.Empty(vm.Pages);
        Assert.False(vm.Tools.HasDocument);

        await vm.OpenRecentCommand.ExecuteAsync(vm.Recent.First(entry => entry.Path == pdf));
        Assert.Equal(MainScreen.Document, vm.Screen);
    });

    [Fact]
    public void TheWindowOpensTheFileNamedAtStartAndDrawsItsPages() => Ui.Run(async () =>
    {
        // StartupFile is static, and the window consumes it: it is null once the page has shown.
        TorveTec.App.App.StartupFile = TestPdf.Create(Path.Combine(_folder, "start.pdf"),
            sheet => sheet.Text("BIG", 72, 200, size: 120, bold: true));
        var vm = Ui.Main();
        var window = new MainWindow { DataContext = vm, Width = 1200, Height = 800 };
        window.Show();

        await Ui.Until(() => vm.Pages.Count == 1 && vm.Pages[0].Preview is not null);
        // Lets the preview render before the frame is captured.
        Dispatcher.UIThread.RunJobs();
        var page = window.GetVisualDescendants().OfType<PdfPageView>().Single();
        var frame = window.CaptureRenderedFrame()!;
        Assert.Null(TorveTec.App.App.StartupFile);
        // The big bold word is drawn in ink near the page's top left.
        var origin = page.TranslatePoint(new Avalonia.Point(0, 0), window)!.Value;
        // Scales from the 595-point page width to view pixels. The sampled square of 120 points
        // from (80, 140) falls on the big word.
        var scale = page.Bounds.Width / 595;
        Assert.True(Darkest(frame, origin.X + 80 * scale, origin.Y + 140 * scale, 120 * scale) < 100);

        // A path copied as text opens with Ctrl+V.
        var pasted = TestPdf.Pages(Path.Combine(_folder, "pasted.pdf"), "Pasted");
        await window.Clipboard!.SetTextAsync(pasted);
        // Ctrl+V reads the path from the clipboard and opens that file.
        window.KeyPressQwerty(PhysicalKey.V, RawInputModifiers.Control);
        await Ui.Until(() => vm.Document?.FilePath == pasted);
        window.Close();
    });

    [Fact]
    public void TheSingleViewListsTheRecentFilesAndTheFormats() => Ui.Run(async () =>
    {
        var vm = Ui.Main();
        await vm.OpenFileAsync(TestPdf.Pages(Path.Combine(_folder, "phone.pdf"), "One", "Two"));
        var window = new Window { Content = new MobileMainView { DataContext = vm } };
        window.Show();
        Dispatcher.UIThread.RunJobs();

        var texts = window.GetVisualDescendants().OfType<TextBlock>().Select(text => text.Text).ToList();
        Assert.Contains("phone.pdf", texts);
        Assert.Contains(vm.Strings.PagesCount(2), texts);
        // Each format has exactly one chip radio button.
        Assert.Equal(vm.Formats.Count, window.GetVisualDescendants().OfType<RadioButton>().Count(radio => radio.Classes.Contains("chip")));
        window.Close();
    });

    /// <summary>
    /// Samples every second pixel across and down a square and returns the smallest low byte found,
    /// or 255 when size is 0 or less. The square must lie inside the frame.
    /// </summary>
    private static int Darkest(Avalonia.Media.Imaging.WriteableBitmap frame, double x, double y, double size)
    {
        using var buffer = frame.Lock();
        var darkest = 255;
        for (var dy = 0; dy < size; dy += 2)
        for (var dx = 0; dx < size; dx += 2)
        {
            // Four bytes per pixel, with rows RowBytes apart. The coordinates are truncated to
            // whole pixels.
            var pixel = System.Runtime.InteropServices.Marshal.ReadInt32(buffer.Address, (int)(y + dy) * buffer.RowBytes + (int)(x + dx) * 4);
            darkest = Math.Min(darkest, pixel & 0xFF);
        }
        return darkest;
    }
}
