using Avalonia.Media;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;

namespace TorveTec.App.ViewModels.Tools;

/// <summary>
/// One selectable colour swatch.
/// </summary>
public sealed partial class ColorChoice : ObservableObject
{
    public ColorChoice(int rgb)
    {
        Rgb = rgb;
        // Packed as 0xRRGGBB. The shift applies before the mask, and bits above 24 are dropped.
        // For example, 0x336699 gives 0x33, 0x66, 0x99, fully opaque.
        var (r, g, b) = (rgb >> 16 & 0xFF, rgb >> 8 & 0xFF, rgb & 0xFF);
        // A solid swatch with the hue it stands for.
        Swatch = new SolidColorBrush(Color.FromRgb((byte)r, (byte)g, (byte)b));
    }

    public int Rgb { get; }
    public IBrush Swatch { get; }

    public ICommand? Choose { get; set; }

    [ObservableProperty]
    private bool isSelected;
}
