using System.Diagnostics;

namespace TorveTec.App.Services;

/// <summary>
/// Opens files, folders and links through the system's own opener: <c>xdg-open</c> on Linux,
/// <c>open</c> on macOS and the shell on Windows.
/// </summary>
public sealed class DesktopShellService : IShellService
{
    public bool CanRevealInFolder => true;

    public Task OpenFileAsync(string target) => Launch(target);

    /// <summary>Windows and macOS select the file in its folder; elsewhere the folder opens.</summary>
    public Task RevealInFolderAsync(string target)
    {
        if (OperatingSystem.IsWindows())
        {
            return Start("explorer.exe", $"/select,\"{target}\"");
        }
        if (OperatingSystem.IsMacOS())
        {
            return Start("open", "-R", target);
        }
        return Launch(Directory.Exists(target) ? target : Path.GetDirectoryName(target) ?? target);
    }

    public Task OpenUrlAsync(string url) => Launch(url);

    private static Task Launch(string target) =>
        OperatingSystem.IsWindows() ? Start(target) : Start(OperatingSystem.IsMacOS() ? "open" : "xdg-open", target);

    private static Task Start(string program, params string[] arguments)
    {
        try
        {
            var start = new ProcessStartInfo(program) { UseShellExecute = arguments.Length == 0 };
            foreach (var argument in arguments) start.ArgumentList.Add(argument);
            Process.Start(start)?.Dispose();
        }
        catch (Exception ex) when (ex is System.ComponentModel.Win32Exception or InvalidOperationException)
        {
            // No opener on this system: nothing opens, and the app goes on.
        }
        return Task.CompletedTask;
    }
}
