namespace TorveTec.App.Localization;

/// <summary>The language the user chose; System follows the system's.</summary>
public enum AppLanguage { System, Spanish, English }
