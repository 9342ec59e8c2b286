using TorveTec.Core.Updates;

namespace TorveTec.App.Services;

/// <summary>
/// How far along a download is.
/// </summary>
/// <remarks>
/// <b>A struct, not a class</b>: it crosses to the main thread through
/// <see cref="IProgress{T}"/> every chunk, and there is nothing to gain from an identity here.
/// <see cref="Fraction"/> is computed rather than stored so that <i>total 0</i> reads as "unknown
/// size" instead of "finished".
/// </remarks>
public readonly record struct DownloadProgress(long Received, long Total)
{
    /// <summary>0..1, or 0 when the length was not announced.</summary>
    public double Fraction => Total > 0 ? Math.Clamp((double)Received / Total, 0d, 1d) : 0d;
}

/// <summary>
/// An update service that finds, downloads and installs nothing.
/// </summary>
public sealed class NullUpdateService : IUpdateService
{
    /// <summary>
    /// Defaults to a Windows x64 exe install. Callers can set another host with init.
    /// </summary>
    public HostInfo Host { get; init; } = new(HostOs.Windows, "x64", InstallKind.Installer);

    public string FeedUrl => string.Empty;

    /// <summary>
    /// Null means no update was found, so this service never offers one. DownloadAsync reports no
    /// progress and returns no path, and InstallAsync returns false.
    /// </summary>
    public Task<UpdateStatus?> CheckAsync(string? installedVersion, string? skippedVersion, CancellationToken cancellationToken = default)
        => Task.FromResult<UpdateStatus?>(null);

    public Task<string?> DownloadAsync(UpdatePackage package, IProgress<DownloadProgress>? progress = null, CancellationToken cancellationToken = default)
        => Task.FromResult<string?>(null);

    public Task<bool> InstallAsync(string path, CancellationToken cancellationToken = default)
        => Task.FromResult(false);
}
