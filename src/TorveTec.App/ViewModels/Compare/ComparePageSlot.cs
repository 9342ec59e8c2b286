using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using TorveTec.Core.Pdf;

namespace TorveTec.App.ViewModels.Compare;

/// <summary>
/// One loaded-or-not page of a side. The structure is full from the first
/// layout; the raster arrives with virtualisation, which keeps the viewer's
/// memory down.
/// </summary>
public sealed partial class ComparePageSlot : ObservableObject
{
    public ComparePageSlot(int number, double width, double height)
    {
        DisplayWidth = width;
        DisplayHeight = height;
        // At scale 1 the display size equals the page size in points until Rescale runs.
        Scale = 1;
        Number = number;
        PageWidth = width;
        PageHeight = height;
        Highlights = new ObservableCollection<PageHighlight>();
    }

    /// <summary>1-based.</summary>
    public int Number { get; }

    public double PageWidth { get; }

    public double PageHeight { get; }

    public ObservableCollection<PageHighlight> Highlights { get; }

    /// <summary>
    /// Plain property that raises no change notification.
    /// </summary>
    public bool IsLoading { get; set; }

    public bool IsLoaded => Preview is not null;

    [ObservableProperty]
    private PagePreview? preview;

    [ObservableProperty]
    private double displayWidth;

    [ObservableProperty]
    private double displayHeight;

    [ObservableProperty]
    private double scale;

    /// <summary>
    /// Rescales the allocated size — and only that.
    /// <para>
    /// The displayed raster is deliberately left alone: it is still drawn, at
    /// its own size, until a re-render at the new scale has finished and is
    /// swapped in.
    /// </para>
    /// </summary>
    public void Rescale(double scale)
    {
        Scale = scale;
        // Rounded to whole units and floored at 1 so a tiny page still gets a box. 595 × 0.5 =
        // 297.5 rounds to 298.
        DisplayWidth = Math.Max(Math.Round(PageWidth * scale), 1);
        DisplayHeight = Math.Max(Math.Round(PageHeight * scale), 1);
    }

    /// <summary>Drops the raster further below the keep-window.</summary>
    public void Unload()
    {
        Preview = null;
        // Clearing IsLoading lets a later pass request this page again.
        IsLoading = false;
    }
}
