using System.Windows.Input;
using Avalonia.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using TorveTec.App.Localization;
using TorveTec.Core.Models;
using TorveTec.Core.Services;

namespace TorveTec.App.ViewModels.Compare;

/// <summary>Which document of a comparison a view shows.</summary>
public enum CompareSide { Original, New }

/// <summary>The panes of the narrow comparison layout.</summary>
public enum CompareTab { Original, New, Changes }

/// <summary>
/// One of the two document slots of the Compare form: the file it holds, its password and what
/// its card says. The letter, title and tint belong to the slot and never move with a swap.
/// </summary>
public sealed partial class CompareSlot(string letter, bool primary) : ObservableObject
{
    /// <summary>The file, password and status a swap moves from one slot to the other.</summary>
    public sealed record State(PdfDocumentInfo? Info, string? Password, bool NeedsPassword, string? Error);

    private LocalizedStrings _l = Loc.Instance.Strings;
    private PdfDocumentInfo? _info;

    public ICommand? Choose { get; set; }
    public ICommand? Remove { get; set; }
    public ICommand? Unlock { get; set; }

    public string Letter { get; } = letter;

    /// <summary>The same colours the comparison uses for A and B.</summary>
    public IBrush Tint { get; } = new SolidColorBrush(primary ? Color.FromRgb(122, 90, 168) : Color.FromRgb(30, 127, 107));

    public string Title => primary ? _l.CompareDocumentA : _l.CompareDocumentB;
    public string DropHint => _l.CompareDropHint;
    public string ChooseLabel => IsLoaded ? _l.CompareChange : _l.CompareChoose;
    public string RemoveLabel => _l.Remove;
    public string UnlockLabel => _l.Unlock;
    public string PasswordLabel => _l.Password;

    public string? Path => _info?.FilePath;
    public bool IsLoaded => _info is not null;
    public int PageCount => _info?.PageCount ?? 0;
    public string FileName => _info?.FileName ?? string.Empty;
    public string Detail => _info is null ? string.Empty : _l.PagesCount(_info.PageCount) + " · " + OutputPath.HumanSize(_info.SizeBytes);
    public string Modified => _info is null ? string.Empty : _l.CompareModifiedOn(File.GetLastWriteTime(_info.FilePath));

    [ObservableProperty] private bool needsPassword;
    [ObservableProperty] private string? password;
    [ObservableProperty] private string? error;

    public bool HasError => !string.IsNullOrEmpty(Error);
    public string? PasswordOrNull => string.IsNullOrEmpty(Password) ? null : Password;

    partial void OnErrorChanged(string? value) => OnPropertyChanged(nameof(HasError));

    /// <summary>Holds a document that opened.</summary>
    public void Fill(PdfDocumentInfo info, LocalizedStrings l)
    {
        _l = l;
        _info = info;
        NeedsPassword = false;
        Error = null;
        Changed();
    }

    /// <summary>Asks for the password of <paramref name="path"/>; the slot no longer holds its earlier file.</summary>
    public void AskPassword(string path, string? message = null)
    {
        _info = null;
        NeedsPassword = true;
        Error = message;
        Changed();
    }

    public void Clear()
    {
        _info = null;
        Password = null;
        NeedsPassword = false;
        Error = null;
        Changed();
    }

    public State Capture() => new(_info, Password, NeedsPassword, Error);

    public void Restore(State state)
    {
        _info = state.Info;
        Password = state.Password;
        NeedsPassword = state.NeedsPassword;
        Error = state.Error;
        Changed();
    }

    public void ApplyLanguage(LocalizedStrings l)
    {
        _l = l;
        Changed();
    }

    private void Changed() => OnPropertyChanged(string.Empty);
}
