/*
 * Avalonia control whose FocusSearch call moves keyboard focus into its search box and selects its
 * text.
 */
using Avalonia.Controls;
using Avalonia.Input;
using TorveTec.App.ViewModels.Compare;

namespace TorveTec.App.Controls;

public partial class ChangeListPanel : UserControl
{
    public ChangeListPanel()
    {
        InitializeComponent();
    }

    /// Focus the search box on demand.
    public void FocusSearch()
    {
        SearchBox.Focus(NavigationMethod.Tab);
        // Selecting everything lets the next typing replace the old query.
        SearchBox.SelectAll();
    }
}
