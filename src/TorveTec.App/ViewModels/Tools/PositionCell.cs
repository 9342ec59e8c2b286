/*
 * Holds one choice in the watermark placement grid: a fixed placement and label, a selection flag
 * that bindings observe, and a command the owner sets after construction.
 */
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using TorveTec.Core.Tools.Watermark;

namespace TorveTec.App.ViewModels.Tools;

/// <summary>
/// One cell of the watermark panel's placement grid.
/// </summary>
public sealed partial class PositionCell : ObservableObject
{
    public PositionCell(WatermarkPlacement placement, string label)
    {
        Placement = placement;
        Label = label;
    }

    public WatermarkPlacement Placement { get; }
    public string Label { get; }

    /// <summary>
    /// The toolkit generates an IsSelected property from this field that raises change
    /// notifications.
    /// </summary>
    [ObservableProperty]
    private bool isSelected;

    public ICommand? Choose { get; set; }
}
