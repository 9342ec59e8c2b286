using System.Text.Json;
using System.Text.Json.Serialization;
using TorveTec.App.Localization;

namespace TorveTec.App.Services;

/// <summary>The user's theme.</summary>
public enum AppTheme { System, Light, Dark }

/// <summary>A document opened before, as the recent list shows it.</summary>
public sealed record RecentFile(string Path, int PageCount)
{
    public string FileName => System.IO.Path.GetFileName(Path);

    /// <summary>The page count in the language in force.</summary>
    [JsonIgnore]
    public string PagesText => Loc.Instance.Strings.PagesCount(PageCount);
}

/// <summary>What the app remembers between runs.</summary>
public sealed class AppSettings
{
    public AppTheme Theme { get; set; }
    public AppLanguage Language { get; set; }
    public bool CheckForUpdates { get; set; } = true;
    public DateTimeOffset? LastUpdateCheck { get; set; }
    public string? SkippedVersion { get; set; }
    public List<RecentFile> Recent { get; set; } = [];
}

/// <summary>
/// Reads and writes the settings file. Every caller shares the one instance <see cref="Load"/>
/// returns, so no caller's change overwrites another's. Neither method throws.
/// </summary>
public static class SettingsStore
{
    private static string _path = System.IO.Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TorveTec Converter", "settings.json");
    private static AppSettings? _loaded;

    /// <summary>The settings file; setting it reads the settings afresh on the next load.</summary>
    public static string Path
    {
        get => _path;
        set
        {
            _path = value;
            _loaded = null;
        }
    }

    public static AppSettings Load() => _loaded ??= Read();

    public static void Save(AppSettings settings)
    {
        try
        {
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(_path)!);
            File.WriteAllText(_path, JsonSerializer.Serialize(settings));
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            // Not remembered this time; the app goes on.
        }
    }

    private static AppSettings Read()
    {
        try
        {
            return File.Exists(_path) ? JsonSerializer.Deserialize<AppSettings>(File.ReadAllText(_path)) ?? new() : new();
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or JsonException)
        {
            return new AppSettings();
        }
    }
}
