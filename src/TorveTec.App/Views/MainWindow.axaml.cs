using Avalonia.Controls;

namespace TorveTec.App.Views;

/// <summary>
/// Thin window host whose content is the shared <see cref="DesktopMainView"/>.
/// </summary>
public partial class MainWindow : Window
{
    /// <summary>
    /// InitializeComponent loads the axaml, which sets the window size limits, the maximized
    /// centred start and the hosted view.
    /// </summary>
    public MainWindow() => InitializeComponent();
}
