namespace TorveTec.Core.Updates;

/// <summary>The latest published version, as the feed describes it.</summary>
public sealed class UpdateFeed
{
    public required string Version { get; init; }
    public DateTimeOffset? Published { get; init; }
    public string DetailsUrl { get; init; } = string.Empty;
    /// <summary>Release notes by language code ("es", "en").</summary>
    public IReadOnlyDictionary<string, IReadOnlyList<string>> Notes { get; init; } = new Dictionary<string, IReadOnlyList<string>>();
    public IReadOnlyList<UpdatePackage> Packages { get; init; } = [];

    /// <summary>The notes in <paramref name="language"/>, else the Spanish ones, else none.</summary>
    public IReadOnlyList<string> NotesFor(string language) =>
        Notes.TryGetValue(language, out var notes) || Notes.TryGetValue("es", out notes) ? notes : [];
}

/// <summary>One downloadable file of a version, for one system, architecture and kind of install.</summary>
public sealed class UpdatePackage
{
    public HostOs Os { get; init; }
    public string Arch { get; init; } = string.Empty;
    public InstallKind Kind { get; init; }
    public string FileName { get; init; } = string.Empty;
    public string Url { get; init; } = string.Empty;
    public long Bytes { get; init; }
    /// <summary>SHA-256 of the file, in hexadecimal.</summary>
    public string Sha256 { get; init; } = string.Empty;

    /// <summary>An absolute http(s) address, a file name and a 64-digit hash: enough to download and check it.</summary>
    public bool IsUsable =>
        Uri.TryCreate(Url, UriKind.Absolute, out var uri) && (uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeHttp)
        && FileName.Length > 0 && Sha256.Length == 64 && Sha256.All(char.IsAsciiHexDigit);
}

/// <summary>What a check found: the outcome, and the version and package on offer.</summary>
public sealed record UpdateStatus(UpdateOutcome Outcome, UpdateFeed? Feed = null, UpdatePackage? Package = null);
