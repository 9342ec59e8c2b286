using System;
using Avalonia.Controls;
using Microsoft.Extensions.DependencyInjection;
using TorveTec.App.ViewModels;

namespace TorveTec.App.Views;

public partial class OverlayHost : UserControl
{
    /// <summary>
    /// Parameterless constructor for the XAML loader; fails fast when no service provider or view
    /// model is registered.
    /// </summary>
    public OverlayHost() : this(App.Services?.GetRequiredService<MainViewModel>() ?? throw new InvalidOperationException()) { }

    public OverlayHost(MainViewModel vm)
    {
        InitializeComponent();
        // Set after InitializeComponent so compiled bindings to MainViewModel resolve against the
        // injected instance.
        DataContext = vm;
    }
}
