/*
 * Drives the watermark and image-extraction panels through their view models on the headless UI
 * thread. PdfPig then checks letters, positions and encryption in the written PDFs, and PdfSharp
 * checks raw content streams and image dictionaries. Layers lets a test tell whether the stamp was
 * painted last, over the page, or first, behind it. The last test calls Base14Text and
 * WatermarkLayout directly.
 */
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using TorveTec.App.Services;
using TorveTec.App.ViewModels.Tools;
using TorveTec.Core.Tools.Watermark;
using TorveTec.Tests.Support;
using PdfRectangle = UglyToad.PdfPig.Core.PdfRectangle;
using PigDocument = UglyToad.PdfPig.PdfDocument;

namespace TorveTec.Tests;

public class WatermarkAndImagesTests
{
    private readonly string _folder = TestPdf.Folder();

    /// <summary>The text of the content stream of each layer of a page, bottom first.</summary>
    private static string[] Layers(string path, int page)
    {
        // Contents lists the page's streams in painting order. Each entry is cast to a reference
        // to a stream dictionary, and its unfiltered bytes are read as Latin-1.
        using var document = PdfReader.Open(path, PdfDocumentOpenMode.Import);
        return [.. document.Pages[page - 1].Contents.Elements.Select(item => System.Text.Encoding.Latin1.GetString(
            ((PdfDictionary)((PdfSharp.Pdf.Advanced.PdfReference)item).Value).Stream.UnfilteredValue))];
    }

    [Fact]
    public void ADiagonalTextWatermarkLandsOnTheChosenPagesOverOrBehindTheContent() => Ui.Run(async () =>
    {
        var over = Path.Combine(_folder, "over.pdf");
        var behind = Path.Combine(_folder, "behind.pdf");
        var pdf = TestPdf.Pages(Path.Combine(_folder, "draft.pdf"), "One", "Two", "Three");
        var (vm, watermark) = await Ui.OpenTool<WatermarkPanel>(ToolEntry.Watermark, pdf, new FakeDialogs(over, behind));

        watermark.Text = "DRAFT";
        watermark.RotationIndex = 0;
        watermark.Positions.Single(cell => cell.Placement == WatermarkPlacement.Center).Choose!.Execute(watermark.Positions.Single(cell => cell.Placement == WatermarkPlacement.Center));
        // The selection ends as pages 2 and 3: select-all ticks every tile, then page 1 is
        // cleared. OnTilesChanged refreshes the preview for that selection.
        vm.Tools.Tiles[1].IsSelected = vm.Tools.Tiles[2].IsSelected = true;
        watermark.OnlySelectedPages = true;
        vm.Tools.SelectAllCommand.Execute(null);
        vm.Tools.Tiles[0].IsSelected = false;
        watermark.OnTilesChanged();
        // The preview is on the chosen pages' cards; the other one shows as left out.
        Assert.True(vm.Tools.Tiles[0].IsExcluded && vm.Tools.Tiles[0].Watermark is null);
        Assert.NotNull(vm.Tools.Tiles[1].Watermark);
        // The same settings are written twice, to the two queued paths, differing only in
        // IsBehind.
        await watermark.RunCommand.ExecuteAsync(null);
        watermark.IsBehind = true;
        await watermark.RunCommand.ExecuteAsync(null);

        using (var document = PigDocument.Open(over))
        {
            Assert.DoesNotContain("DRAFT", document.GetPage(1).Text);
            // The bold font picks out the stamp's letters. From the first baseline start to the
            // last baseline end they must climb at 45 degrees to one decimal place. Their
            // horizontal middle must lie within 10 points of 297.5.
            var letters = document.GetPage(2).Letters.Where(letter => letter.FontName.Contains("Bold")).ToList();
            Assert.Equal("DRAFT", string.Concat(letters.Select(letter => letter.Value)));
            var (first, last) = (letters[0].StartBaseLine, letters[^1].EndBaseLine);
            Assert.Equal(45, Math.Atan2(last.Y - first.Y, last.X - first.X) * 180 / Math.PI, 1);
            Assert.InRange((letters.Min(l => l.GlyphRectangle.Left) + letters.Max(l => l.GlyphRectangle.Right)) / 2, 595 / 2.0 - 10, 595 / 2.0 + 10);
        }
        // Over the content the text sits in the page's last stream, and behind it in the first.
        Assert.Contains("(DRAFT) Tj", Layers(over, 3)[^1]);
        Assert.Contains("(DRAFT) Tj", Layers(behind, 3)[0]);
    });

    [Fact]
    public void AnImageWatermarkKeepsItsTransparencyAndAProtectedSourceItsPassword() => Ui.Run(async () =>
    {
        var output = Path.Combine(_folder, "stamped.pdf");
        var pdf = TestPdf.Protect(TestPdf.Pages(Path.Combine(_folder, "secret.pdf"), "Secret"), "pw");
        var png = TestPdf.Png(20, 10, 0, 90, 200, alpha: 128);
        // The first file's three bytes are no image and give ImageUnreadable. The second is the
        // PNG with alpha 128, and the third answer is the save path.
        var dialogs = new FakeDialogs(new PickedFile("bad.png", () => Task.FromResult<Stream>(new MemoryStream([1, 2, 3]))),
            new PickedFile("logo.png", () => Task.FromResult<Stream>(new MemoryStream(png))), output);
        var (vm, watermark) = await Ui.OpenTool<WatermarkPanel>(ToolEntry.Watermark, pdf, dialogs, "pw");

        await watermark.PickImageCommand.ExecuteAsync(null);
        Assert.Equal(vm.Strings.ImageUnreadable, watermark.Error);
        await watermark.PickImageCommand.ExecuteAsync(null);
        Assert.True(watermark.IsImage && watermark.HasImage);
        Assert.True(watermark.KeepsPassword);
        await watermark.RunCommand.ExecuteAsync(null);

        Assert.Throws<UglyToad.PdfPig.Exceptions.PdfDocumentEncryptedException>(() => PigDocument.Open(output));
        using var document = PdfReader.Open(output, "pw", PdfDocumentOpenMode.Import);
        // The page's first XObject is taken as the stamp image, and its /SMask entry carries the
        // alpha channel.
        var images = document.Pages[0].Resources.Elements.GetDictionary("/XObject")!;
        var image = (PdfDictionary)((PdfSharp.Pdf.Advanced.PdfReference)images.Elements.Values.First()!).Value;
        Assert.True(image.Elements.ContainsKey("/SMask"));

        // Restrictions without an open password: the document opens and shows as protected, and
        // the panel says the stamped copy comes out without them.
        var restricted = TestPdf.Protect(TestPdf.Pages(Path.Combine(_folder, "restricted.pdf"), "Restricted"), "", owner: "owner");
        var (owned, panel) = await Ui.OpenTool<WatermarkPanel>(ToolEntry.Watermark, restricted, new FakeDialogs());
        Assert.Equal(owned.Strings.Yes, owned.ProtectedText);
        Assert.True(panel.DropsRestrictions);
    });

    [Fact]
    public void ExtractImagesSavesTheTickedImagesIntoANewFolder() => Ui.Run(async () =>
    {
        var pdf = TestPdf.Create(Path.Combine(_folder, "pictures.pdf"), sheet =>
        {
            sheet.Page.AddPng(TestPdf.Png(40, 30, 255, 0, 0), new PdfRectangle(72, 500, 172, 575));
            sheet.Page.AddPng(TestPdf.Png(40, 30, 0, 255, 0), new PdfRectangle(200, 500, 300, 575));
            sheet.Page.AddPng(TestPdf.Png(40, 30, 0, 0, 255), new PdfRectangle(330, 500, 430, 575));
        });
        var (vm, images) = await Ui.OpenTool<ImagePanel>(ToolEntry.Images, pdf, new FakeDialogs(_folder));
        // The image list fills after the panel opens, so the test waits for all three.
        await Ui.Until(() => images.Images.Count == 3);

        // Toggling all clears every tick, leaving nothing to run; ticking the first and third
        // enables the run again.
        images.ToggleAllCommand.Execute(null);
        Assert.False(images.CanRun);
        images.Images[0].IsSelected = images.Images[2].IsSelected = true;
        Assert.True(images.CanRun);
        await images.RunCommand.ExecuteAsync(null);

        // The run makes one new folder holding exactly the two ticked images, so the test folder
        // must hold no other folder.
        var folder = Assert.Single(Directory.GetDirectories(_folder));
        Assert.Equal(2, Directory.GetFiles(folder).Length);
    });

    [Fact]
    public void TheLayoutAndTheStandardFontsMeasureAndEncodeText()
    {
        // The five per-letter widths are in thousandths of an em: 722+556+222+222+556 = 2278 gives
        // 2.278. The bold monospaced face takes 0.6 em per letter, 3.0 in all.
        Assert.Equal((722 + 556 + 222 + 222 + 556) / 1000.0, Base14Text.MeasureEm("Hello", WatermarkTypeface.Sans, bold: false), 3);
        Assert.Equal(0.6 * 5, Base14Text.MeasureEm("Hello", WatermarkTypeface.Mono, bold: true), 3);
        // Only characters the encoding cannot hold are reported. A literal is wrapped in
        // parentheses, with inner ones escaped and € written as the single byte 0x80.
        Assert.Equal(['Ω'], Base14Text.Unsupported("Ω€é"));
        Assert.Equal("(a\\(b\\) \x80)", System.Text.Encoding.Latin1.GetString(Base14Text.Literal("a(b) €")));

        // On a 595 by 842 page a centred stamp sits at the middle, 297.5 by 421.
        var centred = WatermarkLayout.For(new WatermarkSpec { Text = "MARK", Placement = WatermarkPlacement.Center, Rotation = 0, FitToWidth = false }, 595, 842);
        Assert.Equal((297.5, 421), (centred.Stamps.Single().CenterX, centred.Stamps.Single().CenterY));
        var tiled = WatermarkLayout.For(new WatermarkSpec { Text = "MARK", Placement = WatermarkPlacement.Tiled }, 595, 842);
        Assert.True(tiled.Stamps.Count > 1);
        // Text that is only a space yields no stamp at all.
        Assert.Empty(WatermarkLayout.For(new WatermarkSpec { Text = " " }, 595, 842).Stamps);
        // Eight bytes are 2 by 1 pixels at four bytes each. At 20 percent the stamp is 0.2 × 595 =
        // 119 points wide, so the scale is taken against the page width.
        var picture = new WatermarkImage { Width = 2, Height = 1, Rgba = new byte[8] };
        var small = WatermarkLayout.For(new WatermarkSpec { Content = WatermarkContent.Image, Image = picture, ImageScalePercent = 20, Rotation = 0, Placement = WatermarkPlacement.Tiled }, 595, 842);
        Assert.Equal(119, small.Stamps[0].Width, 3);
        Assert.True(small.Stamps.Count > 4);
    }
}
