using System.Diagnostics.CodeAnalysis;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace TorveTec.App.Views.Tools;

public class ToolCardsView : UserControl
{
    public ToolCardsView()
    {
        // Loads the paired XAML; without it the view has no content.
        InitializeComponent(true);
    }

    [ExcludeFromCodeCoverage]
    public void InitializeComponent(bool loadXaml = true)
    {
        if (loadXaml)
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
