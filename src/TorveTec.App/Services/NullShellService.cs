namespace TorveTec.App.Services;

/// <summary>A shell service that does nothing with what it is handed. See <see cref="IShellService"/>.</summary>
public sealed class NullShellService : IShellService
{
    /// <summary>
    /// False lets the UI hide the reveal command. Every method completes immediately.
    /// </summary>
    public bool CanRevealInFolder => false;

    public Task OpenFileAsync(string target) => Task.CompletedTask;

    public Task RevealInFolderAsync(string target) => Task.CompletedTask;

    public Task OpenUrlAsync(string url) => Task.CompletedTask;
}
