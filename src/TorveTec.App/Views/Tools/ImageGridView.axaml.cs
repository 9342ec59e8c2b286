/*
 * Avalonia user control whose constructor builds its visual tree from the matching XAML markup.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace TorveTec.App.Views.Tools;

public partial class ImageGridView : UserControl
{
    /// <summary>
    /// Child controls exist only after this load runs.
    /// </summary>
    public ImageGridView() => InitializeComponent();

    private void InitializeComponent() => AvaloniaXamlLoader.Load(this);
}
