using System.Reflection;
using System.Text.RegularExpressions;
using CommunityToolkit.Mvvm.ComponentModel;

namespace TorveTec.App.ViewModels;

/// <summary>One third-party component with its license — the About panel's
/// acknowledgements.</summary>
public sealed record LicenseEntry(string Component, string License);

/// <summary>
/// The data behind the About panel of <see cref="Views.OverlayHost"/>: the author, links and the
/// system snapshot that makes support requests reproducible, plus the library acknowledgements.
/// </summary>
public sealed class AboutViewModel : ObservableObject
{
    /// <summary>The studio's site.</summary>
    public const string SiteUrl = "https://studio.example/";
    public const string PrivacyUrl = "https://studio.example/Legal/Privacidad";
    public const string TermsUrl = "https://studio.example/Legal/Terminos";

    /// <summary>Credited exactly as the studio writes it.</summary>
    public const string Author = "Jane Doe";

    /// <summary>The app version, MAJOR.MINOR.PATCH (assembly version).</summary>
    public static string AppVersion =>
        Assembly.GetExecutingAssembly().GetName().Version?.ToString(3) ?? "1.0.0";

    /// <summary>The build number taken from the informational version, or the version
    /// digits when none is given.</summary>
    public static string Build { get; } = ReadBuild();

    public AboutViewModel()
    {
    }

    /// <summary>
    /// Runs once when the type is first used, so Build stays fixed for the life of the process.
    /// </summary>
    static string ReadBuild()
    {
        // A missing attribute becomes an empty string so the regex gets no null input and simply
        // falls back.
        var info = Assembly.GetExecutingAssembly()
            .GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion ?? "";
        // Takes the digits after "build" and whitespace, case-sensitive, so an informational
        // version of "1.4.2 build 318" gives "318".
        var match = Regex.Match(info, @"build\s+(\d+)");
        // Without a build tag the version's digits are joined, so "1.4.2" gives "142"; a missing
        // version gives "100".
        return match.Success ? match.Groups[1].Value : AppVersion.Replace(".", "");
    }

    /// <summary>A paste-able system snapshot for support tickets.</summary>
    public string SystemInfo =>
        $"TorveTec Converter {AppVersion} (build {Build})\n" +
        $"{System.Environment.OSVersion.VersionString}\n" +
        $".NET {System.Environment.Version}\n" +
        $"{(System.Environment.Is64BitProcess ? "x64" : "x86")} · {System.Environment.ProcessorCount} núcleos";

    /// <summary>Open-source components with their licenses.</summary>
    public IReadOnlyList<LicenseEntry> Licenses { get; } =
    [
        new("Avalonia UI 12.1.4", "MIT"),
        new("Avalonia.Themes.Fluent 12.1.4", "MIT"),
        new("Avalonia.Fonts.Inter 12.1.4", "MIT / OFL-1.1"),
        new("CommunityToolkit.Mvvm 8.4.2", "MIT"),
        new("PdfPig 0.1.16", "Apache-2.0"),
        new("DocumentFormat.OpenXml 3.5.1", "MIT"),
        new("PDFsharp 6.2.4", "MIT"),
        new("DiffPlex 1.9.0", "Apache-2.0"),
        new("Microsoft.Extensions.DependencyInjection", "MIT"),
        new("Xamarin.AndroidX.Core.SplashScreen 1.0.1.15", "Apache-2.0"),
    ];
}
