namespace TorveTec.App.Views;

public partial class OverlayHost : Avalonia.Controls.UserControl
{
    public OverlayHost()
    {
        // Builds the layout from the XAML; named child controls stay null until this runs.
        InitializeComponent();
    }
}
