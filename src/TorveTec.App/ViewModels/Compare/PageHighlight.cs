using CommunityToolkit.Mvvm.ComponentModel;
using TorveTec.Core.Compare.Models;
using TorveTec.Core.Models;

namespace TorveTec.App.ViewModels.Compare;

/// <summary>
/// One change box on a page canvas, in the page's PDF points — the overlay
/// and the render scale the same axis, so the box is drawn unscaled inside.
/// </summary>
public sealed partial class PageHighlight : ObservableObject
{
    /// <summary>
    /// The box stays in PDF points and is never scaled here, so a slot rescale needs no new
    /// highlights.
    /// </summary>
    public PageHighlight(ChangeKind kind, PdfRect box, int changeNumber)
    {
        Kind = kind;
        Box = box;
        ChangeNumber = changeNumber;
    }

    public ChangeKind Kind { get; }

    public PdfRect Box { get; }

    public int ChangeNumber { get; }

    [ObservableProperty]
    private bool isSelected;
}
