using System.Globalization;

namespace TorveTec.App.Localization;

/// <summary>
/// Gestor de idioma de la aplicación. Singleton: <c>Loc.Instance</c>.
/// Las vistas se enlazan a <c>Loc.Instance.Strings.*</c> y se re-evalúan
/// cuando se emite <see cref="LanguageChanged"/>.
/// </summary>
public sealed class Loc
{
    /// <summary>
    /// Created on first use. The constructor already resolves the system language.
    /// </summary>
    public static Loc Instance { get; } = new();

    /// <summary>Se emite cuando cambia el idioma efectivo.</summary>
    public event EventHandler? LanguageChanged;

    public LocalizedStrings Strings { get; private set; }

    public AppLanguage Selected { get; private set; }

    /// <summary>Idioma final tras resolver <see cref="AppLanguage.System"/>.</summary>
    public AppLanguage Effective { get; private set; } = AppLanguage.Spanish;

    public bool IsSpanish => Effective == AppLanguage.Spanish;

    private Loc()
    {
        Selected = AppLanguage.System;
        // Strings must be assigned before Apply, because nullable analysis doesn't see the
        // assignment inside the method call.
        Strings = LocalizedStrings.Spanish();
        Apply(AppLanguage.System);
    }

    public void Apply(AppLanguage language)
    {
        Selected = language;
        Effective = language == AppLanguage.System ? DetectSystem() : language;

        Strings = Effective == AppLanguage.English
            ? LocalizedStrings.English()
            : LocalizedStrings.Spanish();

        var culture = new CultureInfo(Effective == AppLanguage.English ? "en-US" : "es-ES");
        CultureInfo.CurrentCulture = culture;
        CultureInfo.CurrentUICulture = culture;
        // The default cultures also apply to threads and thread-pool work started afterwards.
        CultureInfo.DefaultThreadCurrentCulture = culture;
        CultureInfo.DefaultThreadCurrentUICulture = culture;

        // Raised last, so handlers see the new strings and culture.
        LanguageChanged?.Invoke(this, EventArgs.Empty);
    }

    private static AppLanguage DetectSystem()
    {
        // This is the language the system was installed with, not the current user's setting.
        // Anything other than Spanish resolves to English.
        var iso = CultureInfo.InstalledUICulture.TwoLetterISOLanguageName;
        return string.Equals(iso, "es", StringComparison.OrdinalIgnoreCase)
            ? AppLanguage.Spanish
            : AppLanguage.English;
    }
}
