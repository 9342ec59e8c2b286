/*
 * Keeps the merge list and writes it out as one document. Picked files are inspected one at a time
 * off the UI thread and inserted in pick order, even when some of them have to wait for a
 * password. A file that needs a password goes into the _mergeWaiting queue. MergePendingPath is
 * kept set to the head of that queue, so the unlock command retries that file with MergePassword
 * and then lets the next queued file ask. MergeAsync sends the list, in its current order and with
 * each file's password, to the merge service, and CancelMerge stops a run through its token
 * source.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using TorveTec.Core;
using TorveTec.Core.Services;

namespace TorveTec.App.ViewModels;

/// <summary>A document on the merge list: its name, page count and the password it opened with.</summary>
public sealed record MergeItem(string Path, int PageCount, string? Password, string PagesText)
{
    public string FileName => System.IO.Path.GetFileName(Path);
}

/// <summary>The Merge section: a list of documents merged in list order, pages copied as they are.</summary>
public sealed partial class MainViewModel
{
    private CancellationTokenSource? _merging;
    // The protected files of a pick, each waiting in turn for its password, with the files picked after it.
    private readonly List<(string Path, IReadOnlyList<string> Later)> _mergeWaiting = [];

    public ObservableCollection<MergeItem> MergeItems { get; } = [];

    [ObservableProperty] private string? mergeError;
    [ObservableProperty] private string? mergePendingPath;
    [ObservableProperty] private string? mergePassword;
    [ObservableProperty] private bool isMerging;
    [ObservableProperty] private double mergeProgress;
    [ObservableProperty] private string? mergeResult;

    public bool MergeAsksPassword => MergePendingPath is not null;
    public bool HasMergeResult => MergeResult is not null;

    [RelayCommand]
    private async Task AddDocumentsAsync()
    {
        if (_dialogs is null) return;
        // A protected document waits for its password while the others are added; every problem is told.
        var problems = new List<string>();
        var picked = await _dialogs.PickPdfsAsync();
        for (var i = 0; i < picked.Count; i++)
        {
            // A failed add leaves its message in MergeError, so it is collected here before the
            // next file can overwrite it; a protected file's password prompt lands in the list
            // too.
            if (!await AddToMergeAsync(picked[i], null, [.. picked.Skip(i + 1)])) problems.Add(MergeError!);
        }
        if (problems.Count > 0) MergeError = string.Join(Environment.NewLine, problems);
    }

    /// <summary>
    /// Retries only the head of the waiting queue, which is also MergePendingPath, with the typed
    /// password and the later-list it was queued with, so pick order still holds.
    /// </summary>
    [RelayCommand]
    private Task UnlockMergeAsync() => _mergeWaiting.Count == 0 ? Task.CompletedTask : AddToMergeAsync(_mergeWaiting[0].Path, MergePassword, _mergeWaiting[0].Later);

    private async Task<bool> AddToMergeAsync(string path, string? password, IReadOnlyList<string> later)
    {
        MergeResult = null;
        try
        {
            // Inspect throws for a protected, wrongly unlocked or unreadable file, so only a file
            // that was read reaches the list.
            var info = await Task.Run(() => _reader.Inspect(path, password));
            // In pick order: before the first file picked after it that is on the list.
            var next = MergeItems.FirstOrDefault(item => later.Contains(item.Path));
            // Example: picking a, b and c where b is protected adds a, queues b with later [c],
            // then appends c. Unlocking b finds c on the list and inserts b at c's index, giving
            // a, b, c. With nothing later on the list the item goes to the end.
            MergeItems.Insert(next is null ? MergeItems.Count : MergeItems.IndexOf(next), new MergeItem(path, info.PageCount, password, Strings.PagesCount(info.PageCount)));
            MergeError = null;
            // Only the queue's head can be the pending path, so removing index 0 drops exactly
            // this file.
            if (path == MergePendingPath)
            {
                // The next protected file of the pick asks for its password.
                _mergeWaiting.RemoveAt(0);
                MergePendingPath = _mergeWaiting.Count > 0 ? _mergeWaiting[0].Path : null;
                MergePassword = null;
                if (MergePendingPath is not null) MergeError = Strings.FileNeedsPassword(Path.GetFileName(MergePendingPath));
            }
            return true;
        }
        catch (PdfPasswordRequiredException)
        {
            // A repeated failure for a file already queued keeps its place instead of queuing it
            // twice.
            if (!_mergeWaiting.Any(waiting => waiting.Path == path)) _mergeWaiting.Add((path, later));
            MergePendingPath = _mergeWaiting[0].Path;
            MergeError = Strings.FileNeedsPassword(Path.GetFileName(path));
        }
        catch (PdfIncorrectPasswordException)
        {
            MergeError = Strings.WrongPassword;
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            MergeError = $"{Path.GetFileName(path)}: {Strings.DamagedBody}";
        }
        return false;
    }

    [RelayCommand]
    private void MoveUp(MergeItem? item) => Move(item, -1);

    [RelayCommand]
    private void MoveDown(MergeItem? item) => Move(item, 1);

    private void Move(MergeItem? item, int offset)
    {
        var index = item is null ? -1 : MergeItems.IndexOf(item);
        // Ignored for a null item, an item not on the list, or one already at that edge; MoveUp on
        // index 0 gives -1 and nothing moves.
        if (index >= 0 && index + offset >= 0 && index + offset < MergeItems.Count)
        {
            MergeItems.Move(index, index + offset);
        }
    }

    [RelayCommand]
    private void RemoveFromMerge(MergeItem? item)
    {
        if (item is not null) MergeItems.Remove(item);
    }

    [RelayCommand]
    private async Task MergeAsync()
    {
        MergeResult = null;
        if (MergeItems.Count < 2)
        {
            MergeError = Strings.MergeNeedsTwo;
            return;
        }
        if (_dialogs is null) return;
        var target = await _dialogs.PickSaveTargetAsync(Strings.MergedDocument + ".pdf", ".pdf", "application/pdf");
        if (target is null) return;

        // A target without a local path gets a temporary file, which is copied into the target's
        // stream once the merge has finished.
        var output = target.LocalPath ?? Path.Combine(Path.GetTempPath(), Strings.MergedDocument + ".pdf");
        MergeError = null;
        IsMerging = true;
        MergeProgress = 0;
        _merging = new CancellationTokenSource();
        try
        {
            // Each progress value is multiplied by 100 for MergeProgress, so a report of 0.5 shows
            // as 50.
            var result = await _merge.MergeAsync(
                [.. MergeItems.Select(item => new MergeSource(item.Path, item.Password))],
                output, new Progress<double>(value => MergeProgress = value * 100), _merging.Token);
            if (target.LocalPath is null)
            {
                await using (var source = File.OpenRead(output))
                await using (var destination = await target.OpenWriteAsync())
                {
                    await source.CopyToAsync(destination);
                }
                File.Delete(output);
            }
            _resultPath = target.LocalPath;
            MergeResult = Strings.MergedSummary(result.DocumentCount, result.PageCount);
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception ex)
        {
            // Cancellation ends quietly above; any other failure becomes one message chosen by
            // exception type, with the damaged text as the fallback.
            MergeError = ex switch
            {
                PdfOutputIsSourceException => Strings.OutputIsSourceBody,
                PdfIncorrectPasswordException => Strings.WrongPassword,
                PdfPasswordRequiredException => Strings.ProtectedTitle,
                IOException or UnauthorizedAccessException => Strings.WriteFailedBody,
                _ => Strings.DamagedBody,
            };
        }
        finally
        {
            // Runs after success, failure or cancel, so the merging state ends and CancelMerge has
            // nothing left to cancel.
            IsMerging = false;
            _merging.Dispose();
            _merging = null;
        }
    }

    [RelayCommand]
    private void CancelMerge() => _merging?.Cancel();

    partial void OnMergePendingPathChanged(string? value) => OnPropertyChanged(nameof(MergeAsksPassword));

    partial void OnMergeResultChanged(string? value) => OnPropertyChanged(nameof(HasMergeResult));
}
