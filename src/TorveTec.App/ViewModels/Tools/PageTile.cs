using CommunityToolkit.Mvvm.ComponentModel;
using TorveTec.App.Controls;
using TorveTec.Core.Pdf;

namespace TorveTec.App.ViewModels.Tools;

/// <summary>
/// One entry of a page grid: a thumbnail of a source page with the tool's
/// per-page state. Rotation and selection are owned here; each tool decides
/// which of them it cares about.
/// </summary>
public sealed partial class PageTile : ObservableObject
{
    private const double BoxWidth = 128;
    private const double BoxHeight = 164;

    public PageTile(int sourcePage, double pageWidth, double pageHeight)
    {
        SourcePage = sourcePage;
        // A non-positive size falls back to a fixed portrait page, so Rescale never divides by
        // zero or gets a negative scale.
        PageWidth = pageWidth <= 0 ? 595 : pageWidth;
        PageHeight = pageHeight <= 0 ? 842 : pageHeight;
        Position = sourcePage;
        // Rotation starts at 0 and OnRotationChanged runs only when the value changes, so the box
        // is sized here once.
        Rescale();
    }

    /// <summary>1-based page of the source document.</summary>
    public int SourcePage { get; }

    /// <summary>Source page size in points.</summary>
    public double PageWidth { get; }

    public double PageHeight { get; }

    [ObservableProperty]
    private PagePreview? preview;

    /// <summary>Whether a render is in flight, so we do not start the same one twice.</summary>
    public bool IsLoading { get; set; }

    public bool IsLoaded => Preview is not null;

    public string Label => SourcePage.ToString();

    [ObservableProperty]
    private int rotation;

    public double Angle => Rotation;

    public bool IsRotated => Rotation != 0;

    public string RotationLabel => $"{Rotation}°";

    [ObservableProperty]
    private bool isSelected;

    [ObservableProperty]
    private bool isMarkedForDeletion;

    /// <summary>Where the tile currently sits in its grid, 1-based.</summary>
    [ObservableProperty]
    private int position;

    [ObservableProperty]
    private bool isDropTarget;

    [ObservableProperty]
    private WatermarkPreview? watermark;

    [ObservableProperty]
    private bool isExcluded;

    /// <summary>
    /// The tile's own box: the page rendered at the rotation it is currently
    /// drawn at, so 90 and 270 swap their axes. The preview image and the
    /// watermark are positioned inside this box by the template that hosts
    /// them, which is what keeps the watermark on the page's body.
    /// </summary>
    [ObservableProperty]
    private double boxedWidth;

    [ObservableProperty]
    private double boxedHeight;

    /// <summary>
    /// The unrotated page, which is what the preview image really occupies:
    /// the renderer always hands back the page as the PDF stores it.
    /// </summary>
    [ObservableProperty]
    private double sheetWidth;

    [ObservableProperty]
    private double sheetHeight;

    /// <summary>Recomputes the drawn box and keeps whatever depends on the angle in step.</summary>
    private void Rescale()
    {
        // Only exactly 90 and 270 swap the axes; any other value, negatives included, is sized as
        // upright.
        var quarterTurn = Rotation is 90 or 270;
        var drawnWidth = quarterTurn ? PageHeight : PageWidth;
        var drawnHeight = quarterTurn ? PageWidth : PageHeight;
        // Example: 595 by 842 at 90 is drawn as 842 by 595. The scale is min(0.152, 0.276) =
        // 0.152, which gives a 128 by 90 box.
        var scale = Math.Min(BoxWidth / drawnWidth, BoxHeight / drawnHeight);

        BoxedWidth = Math.Round(drawnWidth * scale);
        BoxedHeight = Math.Round(drawnHeight * scale);
        // This uses the box's scale, so the upright sheet (90 by 128 in the example) turned a
        // quarter fills the box exactly.
        SheetWidth = Math.Round(PageWidth * scale);
        SheetHeight = Math.Round(PageHeight * scale);
    }

    partial void OnRotationChanged(int value)
    {
        // These are computed from Rotation, so nothing raises them unless this does.
        OnPropertyChanged(nameof(Angle));
        OnPropertyChanged(nameof(IsRotated));
        OnPropertyChanged(nameof(RotationLabel));

        Rescale();
    }

    /// <summary>The preview is the largest thing in a grid, so let it go.</summary>
    public void Unload()
    {
        Preview = null;
        IsLoading = false;
    }
}
