using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using TorveTec.App.Localization;
using TorveTec.Core;
using TorveTec.Core.Compare;
using TorveTec.Core.Compare.Models;
using TorveTec.Core.Models;
using TorveTec.Core.Pdf;

namespace TorveTec.App.ViewModels.Compare;

/// <summary>
/// The Compare form in the Tools panel: two document slots and the comparison options.
/// <para>
/// The two files are not interchangeable, so each keeps its own slot —
/// <see cref="AddAsync"/> fills the first one that is free.
/// </para>
/// </summary>
public sealed partial class CompareSelectionViewModel : ObservableObject
{
    private readonly ToolsViewModel _owner;
    private readonly PdfDocumentReader _reader = new();

    public CompareSelectionViewModel(ToolsViewModel owner)
    {
        _owner = owner;
        SlotA.Choose = ChooseACommand;
        SlotA.Remove = RemoveACommand;
        SlotA.Unlock = UnlockACommand;
        SlotB.Choose = ChooseBCommand;
        SlotB.Remove = RemoveBCommand;
        SlotB.Unlock = UnlockBCommand;
        // Any change in either slot re-raises CanCompare and the Compare command's state, so the
        // button follows loads, clears and swaps.
        SlotA.PropertyChanged += (_, _) => Revalidate();
        SlotB.PropertyChanged += (_, _) => Revalidate();
        ApplyLanguage();
    }

    public LocalizedStrings L => _owner.Strings;
    public string Title => L.ToolCompare;

    public CompareSlot SlotA { get; } = new("A", primary: true);
    public CompareSlot SlotB { get; } = new("B", primary: false);

    [ObservableProperty] private bool ignoreSpaces = true;
    [ObservableProperty] private bool ignoreTypography = true;
    [ObservableProperty] private bool ignoreCase;
    [ObservableProperty] private bool ignorePunctuation;
    [ObservableProperty] private bool ignoreRunningContent = true;
    [ObservableProperty] private bool detectMoves = true;
    [ObservableProperty] private bool flagNumbers = true;

    public bool CanCompare => SlotA.IsLoaded && SlotB.IsLoaded;

    [ObservableProperty] private string? error;
    public bool HasError => !string.IsNullOrEmpty(Error);

    partial void OnErrorChanged(string? value) => OnPropertyChanged(nameof(HasError));

    /// <summary>
    /// A note shown when the two documents are large; it does not prevent the comparison.
    /// </summary>
    [ObservableProperty] private string? largeWarning;
    public bool HasLargeWarning => !string.IsNullOrEmpty(LargeWarning);

    partial void OnLargeWarningChanged(string? value) => OnPropertyChanged(nameof(HasLargeWarning));

    /// <summary>
    /// A new snapshot is built on every read, so later toggles do not change options already handed
    /// out.
    /// </summary>
    public CompareOptions Options => new()
    {
        IgnoreWhitespace = IgnoreSpaces,
        IgnoreTypography = IgnoreTypography,
        IgnoreCase = IgnoreCase,
        IgnorePunctuation = IgnorePunctuation,
        IgnoreRunningContent = IgnoreRunningContent,
        DetectMoves = DetectMoves,
        FlagNumbers = FlagNumbers
    };

    /// <summary>
    /// The label line listing what the comparison puts aside, or empty when nothing is.
    /// </summary>
    public string Describe()
    {
        // Only the ignore options are listed; DetectMoves and FlagNumbers never appear. Two
        // choices give "Label: x, y.".
        List<string> put = [];
        if (IgnoreSpaces) put.Add(L.CompareIgnoreSpaces.ToLowerInvariant());
        if (IgnoreTypography) put.Add(L.CompareIgnoreTypography.ToLowerInvariant());
        if (IgnoreCase) put.Add(L.CompareIgnoreCase.ToLowerInvariant());
        if (IgnorePunctuation) put.Add(L.CompareIgnorePunctuation.ToLowerInvariant());
        if (IgnoreRunningContent) put.Add(L.CompareIgnoreRunning.ToLowerInvariant());

        return put.Count == 0 ? string.Empty : L.CompareIgnoredLabel + ": " + string.Join(", ", put) + ".";
    }

    [RelayCommand] private Task ChooseAAsync() => ChooseAsync(SlotA);
    [RelayCommand] private Task ChooseBAsync() => ChooseAsync(SlotB);
    [RelayCommand] private void RemoveA() => SlotA.Clear();
    [RelayCommand] private void RemoveB() => SlotB.Clear();

    /// <summary>
    /// After a password prompt, this falls back to the path remembered for the slot when Path is
    /// null.
    /// </summary>
    [RelayCommand] private Task UnlockAAsync() => LoadAsync(SlotA, SlotA.Path ?? PendingA);
    [RelayCommand] private Task UnlockBAsync() => LoadAsync(SlotB, SlotB.Path ?? PendingB);

    [RelayCommand] private void Swap()
    {
        // Capture A before restoring it, because Restore overwrites A. The pending paths swap too,
        // so each slot's Unlock retries the file now shown in it.
        var a = SlotA.Capture();
        SlotA.Restore(SlotB.Capture());
        SlotB.Restore(a);
        (PendingA, PendingB) = (PendingB, PendingA);
        Revalidate();
    }

    [RelayCommand]
    private void RestoreDefaults()
    {
        // These match the field initialisers above.
        IgnoreSpaces = true;
        IgnoreTypography = true;
        IgnoreCase = false;
        IgnorePunctuation = false;
        IgnoreRunningContent = true;
        DetectMoves = true;
        FlagNumbers = true;
    }

    [RelayCommand(CanExecute = nameof(CanCompare))] private Task CompareAsync() => _owner.RunComparisonAsync(this);

    /// <summary>
    /// The path of a document whose password was refused or not yet given, kept per slot so
    /// Unlock can try it again.
    /// </summary>
    private string? PendingA { get; set; }
    private string? PendingB { get; set; }

    /// <summary>
    /// Puts a path into the first slot that is free — the drag-and-drop entry point.
    /// </summary>
    public async Task<bool> AddAsync(string path)
    {
        // When A is loaded the path always goes to B, even if B is already loaded, so a third drop
        // replaces B.
        CompareSlot slot = SlotA.IsLoaded ? SlotB : SlotA;
        // A new file never opens with the password of the one before it.
        slot.Password = null;
        return await LoadAsync(slot, path);
    }

    private async Task ChooseAsync(CompareSlot slot)
    {
        string? path = await _owner.PickPdfAsync();
        if (!string.IsNullOrEmpty(path))
        {
            slot.Password = null;
            await LoadAsync(slot, path);
        }
    }

    /// <summary>
    /// Inspects one PDF into a slot, asking for its password on encryption and staying on
    /// the form when the word is refused. A document with no extractable text is accepted,
    /// with a note on its slot.
    /// </summary>
    private async Task<bool> LoadAsync(CompareSlot slot, string? path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return false;
        }

        Error = null;
        try
        {
            // The inspection runs off the UI thread. The slot's password is passed, or null when
            // none was entered.
            PdfDocumentInfo info = await Task.Run(() => _reader.Inspect(path, slot.PasswordOrNull));
            slot.Fill(info, L);
            // A successful load drops any path still waiting for a password.
            Remember(slot, null);
            if (!info.HasExtractableText)
            {
                // The document stays loaded; the note only marks that it has no extractable text.
                slot.Error = L.NoTextTitle;
            }

            Revalidate();
            return true;
        }
        catch (PdfPasswordRequiredException)
        {
            slot.AskPassword(path);
            // Keep the path so Unlock can try it again with the next password.
            Remember(slot, path);
            Revalidate();
            return false;
        }
        catch (PdfIncorrectPasswordException)
        {
            slot.AskPassword(path, L.WrongPassword);
            Remember(slot, path);
            Revalidate();
            return false;
        }
        catch (Exception)
        {
            // Any other failure empties the slot and forgets its pending path before showing the
            // damaged-file note.
            slot.Clear();
            Remember(slot, null);
            slot.Error = L.DamagedBody;
            Revalidate();
            return false;
        }
    }

    private void Remember(CompareSlot slot, string? path)
    {
        if (ReferenceEquals(slot, SlotA))
        {
            PendingA = path;
        }
        else
        {
            PendingB = path;
        }
    }

    private void CheckSize()
    {
        // Both slots must be loaded. The message quotes the larger page count, so 300 and 1200
        // pages report 1200.
        LargeWarning = SlotA.IsLoaded && SlotB.IsLoaded
            && ComparePdfTool.IsLarge(SlotA.PageCount, SlotB.PageCount)
                ? L.CompareLargePages(Math.Max(SlotA.PageCount, SlotB.PageCount)) + " " + L.CompareLargeBody
                : null;
    }

    public void Revalidate()
    {
        // The size warning follows the slots too, so it goes once one of them is emptied.
        CheckSize();
        OnPropertyChanged(nameof(CanCompare));
        CompareCommand.NotifyCanExecuteChanged();
    }

    public void ApplyLanguage()
    {
        SlotA.ApplyLanguage(L);
        SlotB.ApplyLanguage(L);
        OnPropertyChanged(nameof(L));
        OnPropertyChanged(nameof(Title));
        // Rebuilds the size warning in the new language.
        CheckSize();
    }
}
