using System;
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Styling;
using CompiledAvaloniaXaml;
using Microsoft.Extensions.DependencyInjection;
using TorveTec.App.Services;
using TorveTec.App.ViewModels;
using TorveTec.App.Views;

namespace TorveTec.App;

/// <summary>
/// Avalonia application entry point; it picks the main view for whichever lifetime the platform
/// provides.
/// </summary>
public class App : Application
{
    /// <summary>Dependency-injection root, built during framework init and shared
    /// by every platform.</summary>
    public static IServiceProvider Services { get; private set; } = null!;

    /// <summary>A file path handed in by the platform host before the app starts.
    /// Null when the app is launched normally.</summary>
    public static string? StartupFile { get; set; }
    /// <summary>Share capability for the current platform, set by the host.</summary>
    public static IShellService Shell { get; set; } = new NullShellService();
    /// <summary>Print capability for the current platform, set by the host.</summary>
    public static IPrintService Printer { get; set; } = new NullPrintService();
    /// <summary>The auto-update engine for the current platform, set by the host.</summary>
    public static IUpdateService Updates { get; set; } = new NullUpdateService();

    public override void Initialize()
    {
        // Loads App.axaml, so the shared styles and resources exist before any view is built.
        AvaloniaXamlLoader.Load(this);

        // The theme tokens, icons and shared control styles, compiled from their XAML into C#.
        var provider = XamlIlRuntimeHelpers.CreateRootServiceProviderV2();
        Resources.MergedDictionaries.Add(IconResources.CreateTokens(provider));
        Resources.MergedDictionaries.Add(IconResources.CreateIcons(provider));
        var shared = new Styles();
        IconResources.BuildSharedStyles(new IconResources.RootProvider(shared), shared);
        // Right after the Fluent theme, before the Window and UserControl styles.
        Styles.Insert(1, shared);
    }

    public override void OnFrameworkInitializationCompleted()
    {
        // Apply the saved theme and language before the services and views are built.
        var settings = SettingsStore.Load();
        ThemeSwitcher.Apply(settings.Theme);
        Localization.Loc.Instance.Apply(settings.Language);

        // Build DI on the main thread so any Avalonia-touching service constructors
        // are safe. The service list is shared; the platform adds its own replacements.
        App.Services = Composition.Build(platform: services =>
        {
            // Auto-update engine for the current platform.
            services.AddSingleton<IUpdateService>(Updates);
        });

        // MainViewModel is a singleton, so every view created below shares this one instance.
        var vm = App.Services.GetRequiredService<MainViewModel>();
        if (this.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
        {
            desktop.MainWindow = new MainWindow { DataContext = vm };
            // A running update is about to replace the app, so shut down once the
            // install starts.
            vm.InstallStarted += (_, _) => desktop.Shutdown(0);
            // Not awaited, so the update check does not hold up the main window; only the desktop
            // lifetime checks on startup.
            _ = vm.Updates.CheckOnStartupAsync();
        }
        else if (this.ApplicationLifetime is IActivityApplicationLifetime activity)
        {
            // Every view this factory builds gets the same view model.
            activity.MainViewFactory = () => new MobileMainView { DataContext = vm };
        }
        else if (this.ApplicationLifetime is ISingleViewApplicationLifetime view)
        {
            view.MainView = new MobileMainView { DataContext = vm };
        }

        // Called only after the main window or view has been assigned.
        base.OnFrameworkInitializationCompleted();
    }
}
