using Avalonia.Controls;

namespace TorveTec.App.Views.Tools;

public partial class ToolCardsView : UserControl
{
    public ToolCardsView()
    {
        // Loads the paired XAML; without it the view has no content.
        InitializeComponent();
    }
}
