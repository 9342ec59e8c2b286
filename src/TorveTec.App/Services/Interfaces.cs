using Avalonia.Input.Platform;
using TorveTec.Core.Updates;

namespace TorveTec.App.Services;

/// <summary>Opens what the app produced: a file with its program, its folder, or a web page.</summary>
public interface IShellService
{
    /// <summary>True where the system can show a file in its folder.</summary>
    bool CanRevealInFolder { get; }
    Task OpenFileAsync(string target);
    Task RevealInFolderAsync(string target);
    Task OpenUrlAsync(string url);
}

/// <summary>Sends a document to the system's printers.</summary>
public interface IPrintService
{
    bool CanChoosePrinter { get; }
    IReadOnlyList<string> GetPrinters();
    string? GetDefaultPrinter();
    Task PrintAsync(PrintRequest request, CancellationToken cancellationToken = default);
}

/// <summary>Finds, downloads and installs a newer version.</summary>
public interface IUpdateService
{
    HostInfo Host { get; }
    string FeedUrl { get; }
    /// <summary>Null when the feed could not be read.</summary>
    Task<UpdateStatus?> CheckAsync(string? installedVersion, string? skippedVersion, CancellationToken cancellationToken = default);
    /// <summary>The path of the verified download, or null when it failed or did not match.</summary>
    Task<string?> DownloadAsync(UpdatePackage package, IProgress<DownloadProgress>? progress = null, CancellationToken cancellationToken = default);
    Task<bool> InstallAsync(string path, CancellationToken cancellationToken = default);
}

/// <summary>The pickers the app asks the user through. Each returns null (or nothing) when cancelled.</summary>
public interface IFileDialogs
{
    Task<string?> PickPdfAsync();
    Task<IReadOnlyList<string>> PickPdfsAsync();
    Task<PickedFile?> PickImageAsync();
    Task<string?> PickFolderAsync();
    Task<SaveFolder?> PickSaveFolderAsync();
    Task<SaveTarget?> PickSaveTargetAsync(string suggestedName, string extension, string mimeType);
}

/// <summary>A file picked to save into: its name, its local path where it has one, and how to write it.</summary>
/// <param name="Handle">The platform's address for the file.</param>
public sealed record SaveTarget(
    string DisplayName,
    string? LocalPath,
    string Handle,
    Func<Task<Stream>> OpenWriteAsync);

/// <summary>What the window the views live in offers them: dialogs, shell, clipboard and printer.</summary>
public sealed class TopLevelServices(
    IFileDialogs dialogs,
    IShellService shell,
    bool supportsLocalFileExport,
    IClipboard? clipboard,
    IPrintService printer)
{
    public IFileDialogs Dialogs { get; } = dialogs;
    public IShellService Shell { get; } = shell;
    /// <summary>True where results can be written straight to a folder the user picks.</summary>
    public bool SupportsLocalFileExport { get; } = supportsLocalFileExport;
    public IClipboard? Clipboard { get; } = clipboard;
    public IPrintService Printer { get; } = printer;
}
