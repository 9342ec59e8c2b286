/*
 * Drives printing through CupsPrintService against the system's CUPS setup. The tests cover the
 * printer list and default, a two-copy print of pages 2–3 of a password-protected document, and
 * the errors for a bad range and an unknown printer. The range test finds the job's output as a
 * new file in the user's PDF folder, waits until that file parses, and samples each page's picture
 * to confirm red then blue.
 */
using TorveTec.App.Services;
using TorveTec.Tests.Support;
using Avalonia;
using Avalonia.Media.Imaging;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Core;

namespace TorveTec.Tests;

/// <summary>Printing through CUPS, with the CUPS-PDF printer "PDF" that .ci/run sets up as the default.</summary>
public class PrintTests
{
    private readonly string _folder = TestPdf.Folder();
    /// <summary>
    /// This folder in the user's home is where printed files are looked for.
    /// </summary>
    private static readonly string Output = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");

    [Fact]
    public void ThePrintersAndTheDefaultComeFromTheSystem()
    {
        var printer = new CupsPrintService();

        Assert.Contains("PDF", printer.GetPrinters());
        Assert.Equal("PDF", printer.GetDefaultPrinter());
    }

    [Fact]
    public void PagesTwoToThreeOfAProtectedDocumentComeOutOfThePrinter() => Ui.Run(async () =>
    {
        // Page 2 holds a red band, page 3 a blue one; the printer returns each page as a picture.
        var pdf = TestPdf.Protect(TestPdf.Create(Path.Combine(_folder, "print-me.pdf"),
            sheet => sheet.Lines("Page one"),
            sheet => sheet.Page.AddPng(TestPdf.Png(2, 2, 220, 0, 0), new PdfRectangle(72, 600, 472, 700)),
            sheet => sheet.Page.AddPng(TestPdf.Png(2, 2, 0, 0, 220), new PdfRectangle(72, 600, 472, 700))), "pw");
        var vm = Ui.Main(printer: new CupsPrintService());
        await vm.OpenFileAsync(pdf);
        vm.Password = "pw";
        await vm.UnlockCommand.ExecuteAsync(null);
        // Files already present are noted so that the new job's output can be told apart from
        // them.
        var before = Directory.Exists(Output) ? Directory.GetFiles(Output).ToHashSet() : [];

        vm.ShowPrintCommand.Execute(null);
        Assert.Equal("PDF", vm.SelectedPrinter);
        vm.PrintAllPages = false;
        vm.PrintRange = "2-3";
        vm.Copies = 2;
        await vm.PrintCommand.ExecuteAsync(null);

        Assert.True(vm.Strings.PrintSent == vm.PrintStatus, vm.PrintError);
        string? printed = null;
        // Polls until a file not seen before, with "print-me" in its name, appears.
        await Ui.Until(() => (printed = Directory.Exists(Output) ? Directory.GetFiles(Output).FirstOrDefault(file => !before.Contains(file) && file.Contains("print-me")) : null) is not null);
        // The file may still be being written, so the test retries until PdfPig opens it with at
        // least one page.
        await Ui.Until(() => { try { using var done = PdfDocument.Open(printed!); return done.NumberOfPages > 0; } catch (Exception) { return false; } });
        using var document = PdfDocument.Open(printed!);
        // Both bands span x 72–472 and lie 142–242 pt from the top, so (272, 192) is their centre;
        // the sequence must hold exactly two pages, red then blue.
        Assert.Equal([(220, 0, 0), (0, 0, 220)], document.GetPages().Select(page => ColourAt(page, 272, 192)));
    });

    /// <summary>
    /// The colour of the page's picture at a point measured in points from the top left. The
    /// printer stores the picture bottom row first and flips it into place.
    /// </summary>
    private static (int, int, int) ColourAt(UglyToad.PdfPig.Content.Page page, double x, double y)
    {
        var image = page.GetImages().Single();
        Assert.True(image.TryGetPng(out var png));
        using var bitmap = new Bitmap(new MemoryStream(png));
        // Pixels per point of page width.
        var scale = bitmap.PixelSize.Width / page.Width;
        var pixel = new byte[4];
        unsafe
        {
            // Pinning the 4-byte array keeps the pointer valid while CopyPixels writes the single
            // pixel, with a stride and buffer size of 4.
            fixed (byte* buffer = pixel)
            {
                // The row is counted from the bottom: on an 842 pt page, y 192 becomes 650 pt
                // times the scale.
                bitmap.CopyPixels(new PixelRect((int)(x * scale), (int)((page.Height - y) * scale), 1, 1), (nint)buffer, 4, 4);
            }
        }
        // Bgra, rounded to allow for the printer's colour handling.
        static int Round(byte value) => (int)Math.Round(value / 110.0) * 110;
        return (Round(pixel[2]), Round(pixel[1]), Round(pixel[0]));
    }

    [Fact]
    public void TheDialogRefusesABadRangeAndReportsARefusedJob() => Ui.Run(async () =>
    {
        var vm = Ui.Main(printer: new CupsPrintService());
        await vm.OpenFileAsync(TestPdf.Pages(Path.Combine(_folder, "two.pdf"), "One", "Two"));
        vm.ShowPrintCommand.Execute(null);

        vm.PrintAllPages = false;
        vm.PrintRange = "3-4";
        await vm.PrintCommand.ExecuteAsync(null);
        // A two-page document has no pages 3 and 4.
        Assert.Equal(vm.Strings.RangeInvalid, vm.PrintError);

        vm.PrintAllPages = true;
        vm.SelectedPrinter = "NoSuchPrinter";
        await vm.PrintCommand.ExecuteAsync(null);
        Assert.StartsWith(vm.Strings.PrintFailedTitle, vm.PrintError);

        // With no printer service passed, the print dialog reports that there are no printers.
        var none = Ui.Main();
        none.ShowPrintCommand.Execute(null);
        Assert.False(none.HasPrinters);
    });
}
