/*
 * Shows license and note lists in a view bound to the MainViewModel.
 */
using System;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Microsoft.Extensions.DependencyInjection;
using TorveTec.App.ViewModels;

namespace TorveTec.App.Views;

public partial class OverlayHost : UserControl
{
    /// <summary>
    /// Gets the view model from App.Services and throws InvalidOperationException when no service
    /// provider is set.
    /// </summary>
    public OverlayHost() : this(App.Services?.GetRequiredService<MainViewModel>() ?? throw new InvalidOperationException()) { }

    public OverlayHost(MainViewModel vm)
    {
        InitializeComponent();
        // The template ignores the item it is given, so each row built by XamlBuilders reads its
        // values from its container's DataContext.
        Licenses.ItemTemplate = new FuncDataTemplate<LicenseEntry>((_, _) => (Control)XamlBuilders.BuildLicenseRow(null!));
        Notes.ItemTemplate = new FuncDataTemplate<string>((_, _) => (Control)XamlBuilders.BuildNoteLine(null!));
        DataContext = vm;
    }
}
