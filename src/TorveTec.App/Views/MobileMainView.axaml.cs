/*
 * Mobile root view that, once attached to the visual tree, gives its MainViewModel services built
 * from its top level's storage and clipboard plus the app-wide shell and printer.
 */
using Avalonia.Controls;
using TorveTec.App.Services;
using TorveTec.App.ViewModels;

namespace TorveTec.App.Views;

public partial class MobileMainView : UserControl
{
    public MobileMainView()
    {
        InitializeComponent();
    }

    protected override void OnAttachedToVisualTree(Avalonia.VisualTreeAttachmentEventArgs e)
    {
        base.OnAttachedToVisualTree(e);
        // Runs only after attachment, because the top level is looked up from the visual tree; if
        // DataContext is not a MainViewModel at that moment, no services are attached.
        if (DataContext is MainViewModel vm)
        {
            var top = TopLevel.GetTopLevel(this);
            if (top is not null)
            {
                vm.Attach(new TopLevelServices(
                    new StorageDialogs(top), App.Shell, supportsLocalFileExport: true, top.Clipboard, App.Printer));
            }
        }
    }
}
