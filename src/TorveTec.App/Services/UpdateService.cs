/*
 * Checks a JSON update feed, downloads the chosen package into a temp folder, verifies it, and
 * hands it to the system shell to install. One HttpClient serves both the check and the download
 * and is disposed with the service. Callers go through CheckAsync, then DownloadAsync with the
 * package the check offered, then InstallAsync with the returned path. The HostInfo passed in,
 * usually built by DetectHost from the OS, process architecture and install kind, decides whether
 * a check or an install happens at all.
 */
using System.Diagnostics;
using TorveTec.Core.Updates;

namespace TorveTec.App.Services;

/// <summary>
/// Busca versiones nuevas en el feed público y, donde se puede, la instala
/// sola.
/// </summary>
public sealed class UpdateService : IUpdateService, IDisposable
{
    /// <summary>Feed JSON por defecto con la última versión publicada.</summary>
    public const string DefaultFeedUrl =
        "https://updates.example/api/version/pdf";

    /// <summary>
    /// Caps only the feed check; DownloadAsync has no timer of its own and stops only on the
    /// caller's token.
    /// </summary>
    static readonly TimeSpan CheckTimeout = TimeSpan.FromSeconds(5);

    readonly HttpClient _http;

    public UpdateService(
        HostInfo host,
        string? feedUrl = null,
        HttpMessageHandler? handler = null)
    {
        Host = host;
        FeedUrl = string.IsNullOrWhiteSpace(feedUrl) ? DefaultFeedUrl : feedUrl;
        // With disposeHandler true, the client owns a passed-in handler, so disposing the service
        // disposes that handler too.
        _http = handler is null
            ? new HttpClient()
            : new HttpClient(handler, disposeHandler: true);
    }

    public HostInfo Host { get; }
    public string FeedUrl { get; }

    public async Task<UpdateStatus?> CheckAsync(
        string? installedVersion,
        string? skippedVersion,
        CancellationToken cancellationToken = default)
    {
        // Hosts that do not check for updates get null without any network request.
        if (!Host.ChecksForUpdates)
        {
            return null;
        }
        try
        {
            // `CancelAfter` acota la operación entera, no sólo la conexión.
            using var timeout =
                CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            timeout.CancelAfter(CheckTimeout);

            // GetStringAsync throws HttpRequestException on a non-success status, which the filter
            // below turns into null.
            var json = await _http.GetStringAsync(FeedUrl, timeout.Token)
                .ConfigureAwait(false);
            var feed = UpdateFeedReader.Read(json);
            // When the reader yields no feed, the caller sees the same null as for a network
            // failure.
            if (feed is null)
            {
                return null;
            }
            return UpdateCheck.Decide(feed, installedVersion, Host, skippedVersion);
        }
        catch (Exception ex) when (
            ex is HttpRequestException
                or TaskCanceledException
                or OperationCanceledException
                or InvalidOperationException
                or UriFormatException)
        {
            // Cancellation by the caller also ends here, so a cancelled check returns null instead
            // of throwing; exception types not listed still propagate.
            return null;
        }
    }

    public async Task<string?> DownloadAsync(
        UpdatePackage package,
        IProgress<DownloadProgress>? progress = null,
        CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(package);
        // An unusable package returns null before any folder or file is created.
        if (!package.IsUsable)
        {
            return null;
        }

        var folder = Path.Combine(
            Path.GetTempPath(), "TorveTec Converter", "actualizacion");
        // SafeName keeps only the last path segment, so the file always lands inside the update
        // folder.
        var finalPath = Path.Combine(folder, SafeName(package.FileName));
        // Bytes go to a ".part" file and are moved to the final name only after the stream ends,
        // so the final name never holds a half download.
        var partial = finalPath + ".part";
        try
        {
            Directory.CreateDirectory(folder);
            using var response = await _http.GetAsync(
                    package.Url,
                    HttpCompletionOption.ResponseHeadersRead,
                    cancellationToken)
                .ConfigureAwait(false);
            response.EnsureSuccessStatusCode();

            // The Content-Length header wins; without it the package's declared size is reported,
            // e.g. 40 MB received of 120 MB gives DownloadProgress(40 MB, 120 MB).
            var total = response.Content.Headers.ContentLength ?? package.Bytes;
            await using (var source = await response.Content.ReadAsStreamAsync(cancellationToken)
                             .ConfigureAwait(false))
            await using (var target = new FileStream(
                             partial, FileMode.Create, FileAccess.Write,
                             FileShare.None, 65536, useAsync: true))
            {
                var buffer = new byte[65536];
                long received = 0;
                int read;
                while ((read = await source.ReadAsync(buffer, cancellationToken)
                           .ConfigureAwait(false)) > 0)
                {
                    await target.WriteAsync(buffer.AsMemory(0, read), cancellationToken)
                        .ConfigureAwait(false);
                    received += read;
                    progress?.Report(new DownloadProgress(received, total));
                }
            }

            // overwrite replaces a file left by an earlier download of the same name.
            File.Move(partial, finalPath, overwrite: true);
            // A file that fails verification is deleted and the method reports null, never a path
            // to unverified bytes.
            if (await UpdateVerifier.MatchesAsync(finalPath, package, cancellationToken)
                    .ConfigureAwait(false))
            {
                return finalPath;
            }
            TryDelete(finalPath);
            return null;
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            // Any failure other than cancellation removes both files and returns null.
            TryDelete(partial);
            TryDelete(finalPath);
            return null;
        }
        catch (OperationCanceledException)
        {
            // On cancellation only the partial file is removed and the exception rethrown, so
            // callers can tell cancelling from failing.
            TryDelete(partial);
            throw;
        }
    }

    public Task<bool> InstallAsync(string path, CancellationToken cancellationToken = default)
    {
        if (!Host.CanInstallItself || !File.Exists(path))
        {
            return Task.FromResult(false);
        }
        try
        {
            // Lo abre el shell del sistema.
            var psi = new ProcessStartInfo(path) { UseShellExecute = true };
            // Reports true only when Process.Start returns a process object; any exception reports
            // false.
            return Task.FromResult(Process.Start(psi) != null);
        }
        catch (Exception)
        {
            return Task.FromResult(false);
        }
    }

    public void Dispose() => _http.Dispose();

    /// <summary>
    /// Deduce qué ejecutable hay corriendo y por qué canal se instaló.
    /// </summary>
    public static HostInfo DetectHost()
    {
        // Any OS that is not Windows, Android or Linux is taken as macOS.
        var os = OperatingSystem.IsWindows() ? HostOs.Windows
               : OperatingSystem.IsAndroid() ? HostOs.Android
               : OperatingSystem.IsLinux() ? HostOs.Linux
               : HostOs.MacOs;

        // Unlisted architectures use the lowercased enum name, e.g. Arm becomes "arm".
        var arch = System.Runtime.InteropServices.RuntimeInformation
                           .ProcessArchitecture switch
        {
            System.Runtime.InteropServices.Architecture.X64 => "x64",
            System.Runtime.InteropServices.Architecture.Arm64 => "arm64",
            System.Runtime.InteropServices.Architecture.X86 => "x86",
            var other => other.ToString().ToLowerInvariant(),
        };

        return new HostInfo(os, arch, DetectKind(os));
    }

    static InstallKind DetectKind(HostOs os)
    {
        if (os == HostOs.Android)
        {
            return InstallKind.Apk;
        }

        // Canal escrito a la hora de empaquetar. Cuando se reconstruye a mano y
        // no hay fichero, se caerá abajo con las mismas comprobaciones.
        var channel = ReadChannel();
        // A channel file with unrecognised text gives Unknown and does not fall through to the
        // folder checks.
        if (channel != null)
        {
            return channel switch
            {
                "instalador" => InstallKind.Installer,
                "portable" => InstallKind.Portable,
                "deb" => InstallKind.Deb,
                "msix" or "store" or "play" => InstallKind.Store,
                _ => InstallKind.Unknown,
            };
        }

        var baseDir = AppContext.BaseDirectory;
        if (os == HostOs.Windows)
        {
            // El instalador mete todo en Archivos de programa. Lo que está en
            // una carpeta de usuario lo ha copiado alguien a mano y no se
            // actualiza solo.
            var programFiles = Environment.GetFolderPath(
                Environment.SpecialFolder.ProgramFiles);
            // The length check stops an empty ProgramFiles path from matching every base directory
            // through StartsWith.
            return programFiles.Length > 0 &&
                   baseDir.StartsWith(programFiles, StringComparison.OrdinalIgnoreCase)
                ? InstallKind.Installer
                : InstallKind.Portable;
        }
        if (os == HostOs.Linux)
        {
            // Only a base directory under the package's fixed install folder counts as Deb.
            return baseDir.StartsWith("/opt/torvetec-converter", StringComparison.Ordinal)
                ? InstallKind.Deb
                : InstallKind.Portable;
        }
        return InstallKind.Portable;
    }

    static string? ReadChannel()
    {
        try
        {
            var path = Path.Combine(AppContext.BaseDirectory, "canal.txt");
            // The text is trimmed and lowercased, so " Portable\n" matches "portable"; errors
            // other than IOException propagate.
            return File.Exists(path)
                ? File.ReadAllText(path).Trim().ToLowerInvariant()
                : null;
        }
        catch (IOException)
        {
            return null;
        }
    }

    static string SafeName(string fileName)
    {
        var name = Path.GetFileName(fileName);
        // "sub/x.exe" becomes "x.exe"; a name ending in a separator yields an empty segment and
        // takes the fallback.
        return string.IsNullOrWhiteSpace(name) ? "actualizacion.bin" : name;
    }

    static void TryDelete(string path)
    {
        try
        {
            // A file that cannot be deleted is left in place without raising an error.
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
        catch (IOException)
        {
            // Queda en la carpeta temporal.
        }
    }
}
