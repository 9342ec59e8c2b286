using Avalonia;
using Avalonia.Styling;

namespace TorveTec.App.Services;

/// <summary>
/// Switches between Light, Dark and System themes at runtime.
/// </summary>
/// <remarks>
/// Setting <see cref="Application.RequestedThemeVariant"/> makes the change immediate; no window
/// restarts.
/// </remarks>
public static class ThemeSwitcher
{
    /// <summary>Applies <paramref name="theme"/> to the running application, doing nothing until it exists.</summary>
    public static void Apply(AppTheme theme)
    {
        // Before the Application exists, the call is dropped rather than queued, so it must be
        // repeated later.
        if (Application.Current is not { } app)
        {
            return;
        }

        // Any value other than Light or Dark maps to Default, which follows the platform theme.
        app.RequestedThemeVariant = theme switch
        {
            AppTheme.Light => ThemeVariant.Light,
            AppTheme.Dark => ThemeVariant.Dark,
            _ => ThemeVariant.Default,
        };
    }
}
