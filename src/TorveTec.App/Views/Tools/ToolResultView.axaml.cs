/*
 * Avalonia user control whose constructor loads its XAML-defined layout.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace TorveTec.App.Views.Tools;

public partial class ToolResultView : UserControl
{
    public ToolResultView()
    {
        InitializeComponent();
    }
}
