/*
 * Three tool panels and a tile type let a user unlock a document, lock it with a password, or list
 * and save its embedded images. Each panel hands the real work to the owning ToolsViewModel
 * through RunIntoFileAsync, RunIntoFolderAsync or FindImagesAsync. The decrypt panel reads a
 * shared password back-off state from the owner and only changes it through ResetPasswordAttempts
 * and RegisterPasswordFailure. Each panel calls Revalidate whenever an input that its CanRun reads
 * changes. OnClosed either wipes typed passwords or disposes thumbnails.
 */
using System.Collections.ObjectModel;
using Avalonia.Media.Imaging;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using TorveTec.Core;
using TorveTec.Core.Services;
using TorveTec.Core.Tools;
using TorveTec.Core.Tools.Abstractions;

namespace TorveTec.App.ViewModels.Tools;

/// <summary>Unlocks the open document and writes it back in.</summary>
public sealed partial class DecryptPanel : ToolPanel
{
    [ObservableProperty] private string password = string.Empty;

    public DecryptPanel(ToolsViewModel owner)
        : base(owner)
    {
    }

    public override PdfToolKind Kind => PdfToolKind.Decrypt;

    public override string Title => L.ToolDecrypt;

    public override string Hint => L.DecryptIntro;

    public override string ActionLabel => L.DecryptAction;

    /// <summary>The state of the shared back-off counter.</summary>
    public int Cooldown => Owner.PasswordCooldown;

    public bool IsThrottled => Owner.PasswordThrottled;

    public bool IsProtected => Owner.DocumentIsEncrypted;

    /// <summary>
    /// Running needs a typed password and no active cooldown.
    /// </summary>
    public override bool CanRun => Password.Length > 0 && !IsThrottled;

    /// <summary>
    /// While throttled this shows the countdown; otherwise the attempts-left line appears only once
    /// PasswordAttemptsUsed is true, and stays empty before the first counted attempt.
    /// </summary>
    public override string Summary => IsThrottled
        ? L.WaitSeconds(Cooldown)
        : Owner.PasswordAttemptsUsed
            ? L.AttemptsLeft(Owner.PasswordAttemptsLeft)
            : string.Empty;

    /// <summary>
    /// Wiping the password on close means a reopened panel never shows the previous entry.
    /// </summary>
    public override void OnClosed() => Password = string.Empty;

    partial void OnPasswordChanged(string value) => Revalidate();

    protected override async Task ExecuteAsync()
    {
        // Never bothers the engine once the limit is hit.
        if (IsThrottled)
        {
            // These guards repeat the CanRun conditions but report the reason through Error
            // instead of returning silently.
            Error = L.WaitSeconds(Cooldown);
            return;
        }

        if (Password.Length == 0)
        {
            Error = L.Password;
            return;
        }

        // The outcome is read back afterwards from the owner's HasResult and LastFailure rather
        // than from a return value.
        await Owner.RunIntoFileAsync(
            Kind, path => new DecryptRequest { SourcePath = Owner.SourcePath, Password = Password, OutputPath = path });

        if (Owner.HasResult)
        {
            // Any success clears the slate: one good password proves there was
            // never a guess to count.
            Owner.ResetPasswordAttempts();
            Password = string.Empty;
            return;
        }

        // A failed run counts only when the type-in was the answer. A crash or
        // a full disc is not a reason to lock the tool away.
        if (Owner.LastFailure is PdfIncorrectPasswordException or PdfPasswordRequiredException)
        {
            // The return value says whether this failure tripped the lock, which picks between the
            // cooldown message and a plain wrong-password message; Revalidate then lets CanRun see
            // the new throttle state.
            var locked = Owner.RegisterPasswordFailure();
            Error = locked ? $"{L.TooManyAttempts} {L.WaitSeconds(Cooldown)}" : L.WrongPassword;
            Revalidate();
        }
    }

    /// <summary>
    /// Cooldown and IsThrottled are computed from the owner, so each tick raises their change
    /// notifications by hand; once the cooldown ends, Error is cleared so the wait message does not
    /// linger.
    /// </summary>
    public override void OnThrottleTick()
    {
        OnPropertyChanged(nameof(Cooldown));
        OnPropertyChanged(nameof(IsThrottled));
        if (!IsThrottled)
        {
            Error = null;
        }
    }
}

/// <summary>Locks the open document with a password.</summary>
public sealed partial class EncryptPanel : ToolPanel
{
    [ObservableProperty] private string password = string.Empty;
    [ObservableProperty] private string repeated = string.Empty;

    [ObservableProperty] private bool useOwnerPassword;
    [ObservableProperty] private string ownerPassword = string.Empty;

    /// <summary>
    /// Printing starts allowed, while copying and modifying start denied.
    /// </summary>
    [ObservableProperty] private bool allowPrinting = true;
    [ObservableProperty] private bool allowCopy;
    [ObservableProperty] private bool allowModify;

    public EncryptPanel(ToolsViewModel owner)
        : base(owner)
    {
    }

    public override PdfToolKind Kind => PdfToolKind.Encrypt;

    public override string Title => L.ToolEncrypt;

    public override string Hint => L.ToolEncryptHint;

    public override string ActionLabel => L.ProtectAction;

    /// <summary>0 · no password, 1 weak … 4 strong.</summary>
    public int StrengthLevel => Score(Password);

    /// <summary>
    /// Levels 0 and 1 both read as weak, and any level above 3 reads as strong.
    /// </summary>
    public string StrengthLabel => StrengthLevel switch
    {
        0 or 1 => L.StrengthWeak,
        2 => L.StrengthFair,
        3 => L.StrengthGood,
        _ => L.StrengthStrong,
    };

    /// <summary>
    /// An empty password never matches, so two empty boxes cannot enable Run.
    /// </summary>
    public bool PasswordsMatch => Password.Length > 0 && Password == Repeated;

    /// <summary>
    /// The mismatch warning stays hidden until something is typed into the repeat box.
    /// </summary>
    public bool ShowMismatch => Repeated.Length > 0 && !PasswordsMatch;

    public override bool CanRun => PasswordsMatch;

    public override string Summary => L.Encryption256;

    public override void OnClosed()
    {
        Password = string.Empty;
        Repeated = string.Empty;
        OwnerPassword = string.Empty;
    }

    /// <summary>
    /// Strength and match values are computed, so they need explicit notifications; a change to
    /// Repeated only affects the match values.
    /// </summary>
    partial void OnPasswordChanged(string value)
    {
        OnPropertyChanged(nameof(StrengthLevel));
        OnPropertyChanged(nameof(StrengthLabel));
        OnPropertyChanged(nameof(PasswordsMatch));
        OnPropertyChanged(nameof(ShowMismatch));
        Revalidate();
    }

    partial void OnRepeatedChanged(string value)
    {
        OnPropertyChanged(nameof(PasswordsMatch));
        OnPropertyChanged(nameof(ShowMismatch));
        Revalidate();
    }

    protected override async Task ExecuteAsync()
    {
        if (Password.Length == 0)
        {
            Error = L.OpenPassword;
            return;
        }

        if (!PasswordsMatch)
        {
            Error = L.PasswordsDoNotMatch;
            return;
        }

        // Owner.Password opens the source, which may itself be protected, while Password becomes
        // the new user password; an owner password is sent only when it is switched on and
        // non-empty, otherwise null.
        await Owner.RunIntoFileAsync(
            Kind,
            path => new EncryptRequest
            {
                SourcePath = Owner.SourcePath,
                Password = Owner.Password,
                OutputPath = path,
                UserPassword = Password,
                OwnerPassword = UseOwnerPassword && OwnerPassword.Length > 0 ? OwnerPassword : null,
                AllowPrinting = AllowPrinting,
                AllowCopy = AllowCopy,
                AllowModify = AllowModify,
                UseAes256 = true,
            });

        // All three password fields are wiped after the run, whether it succeeded or not.
        OnClosed();
    }

    /// <summary>
    /// Length does most of the work, because that is what actually stops a
    /// brute force. Variety adds a step, but only alongside real length —
    /// "Password1!" keeps the 4-point scale from reading "Strong".
    /// </summary>
    private static int Score(string password)
    {
        if (password.Length == 0)
        {
            return 0;
        }

        // Length alone gives at most 3. For example, "Password1!" has 10 characters for 1 point,
        // and its four character classes add one more, for 2 (fair).
        var score = password.Length switch
        {
            >= 16 => 3,
            >= 12 => 2,
            >= 8 => 1,
            _ => 0,
        };

        var classes =
            (password.Any(char.IsLower) ? 1 : 0) +
            (password.Any(char.IsUpper) ? 1 : 0) +
            (password.Any(char.IsDigit) ? 1 : 0) +
            (password.Any(static c => !char.IsLetterOrDigit(c)) ? 1 : 0);

        // Three or more classes add a single point, so the highest reachable score is 3 + 1 = 4.
        if (classes >= 3)
        {
            score++;
        }

        return Math.Clamp(score, 0, 4);
    }
}

/// <summary>One embedded image in the listing.</summary>
public sealed partial class ImageTile : ObservableObject
{
    public required string Id { get; init; }

    public required string Caption { get; init; }

    public required string Detail { get; init; }

    public Bitmap? Thumbnail { get; init; }

    /// <summary>
    /// Every tile starts selected, so a fresh listing can be saved without touching any checkbox.
    /// </summary>
    [ObservableProperty] private bool isSelected = true;
}

/// <summary>Extraction is a listing first: the thumbnails are the point of the tool.</summary>
public sealed partial class ImagePanel : ToolPanel
{
    [ObservableProperty] private decimal? minimumSize;

    [ObservableProperty] private bool isSearching;
    [ObservableProperty] private bool hasSearched;

    public ImagePanel(ToolsViewModel owner)
        : base(owner)
    {
        // Each tile's own checkbox decides whether Run has anything to save.
        Images.CollectionChanged += (_, e) =>
        {
            // NewItems is null when the collection is cleared, hence the empty fallback. Each
            // added tile's property changes trigger Revalidate, so ticking a box updates CanRun.
            foreach (ImageTile tile in e.NewItems ?? Array.Empty<ImageTile>()) tile.PropertyChanged += (_, _) => Revalidate();
        };
    }

    /// <summary>
    /// Opening starts the listing without awaiting it; failures are handled inside SearchAsync.
    /// </summary>
    public override void OnOpened() => _ = SearchAsync();

    public override void OnClosed() => Release();

    public ObservableCollection<ImageTile> Images { get; } = [];

    public override PdfToolKind Kind => PdfToolKind.ImageExtract;

    public override string Title => L.ToolImages;

    public override string Hint => L.ToolImagesHint;

    public override string ActionLabel => L.SaveImages;

    public override bool UsesImageGrid => true;

    public override bool CanRun => Images.Any(static image => image.IsSelected);

    /// <summary>
    /// A null size counts as 0, and the value is clamped to 0–4000 and truncated, so 250.7 becomes
    /// 250; the same floor applies to both width and height.
    /// </summary>
    private int Floor => (int)Math.Clamp(MinimumSize ?? 0, 0, 4_000);

    public override string Summary => HasSearched ? L.ImagesFound(Images.Count) : string.Empty;

    /// <summary>
    /// Changing the size only revalidates; the listing stays as it is until SearchAsync runs again,
    /// while ExecuteAsync sends the current Floor.
    /// </summary>
    partial void OnMinimumSizeChanged(decimal? value) => Revalidate();

    [RelayCommand]
    private async Task SearchAsync()
    {
        // Returning early when a search is already running keeps the open hook and the command
        // from running two listings at once.
        if (Owner.SourcePath is null || IsSearching)
        {
            return;
        }

        IsSearching = true;
        Error = null;
        // The old thumbnails are disposed and the list is emptied before new results are added.
        Release();

        try
        {
            // The listing only needs the size filter; the output folder is a
            // placeholder.
            var request = new ImageExtractRequest
            {
                SourcePath = Owner.SourcePath,
                Password = Owner.Password,
                OutputDirectory = Path.GetTempPath(),
                MinimumWidth = Floor,
                MinimumHeight = Floor,
            };

            // The listing passes CancellationToken.None, so it cannot be cancelled from here.
            foreach (var found in await Owner.FindImagesAsync(request, CancellationToken.None))
            {
                // The detail reads like "640×480 · PNG · " followed by the human-readable size of
                // the image bytes.
                Images.Add(new ImageTile
                {
                    Id = found.Id,
                    Caption = L.PageNumber(found.Page),
                    Detail = $"{found.Width}×{found.Height} · {found.Extension.ToUpperInvariant()} · {OutputPath.HumanSize(found.Bytes.Length)}",
                    Thumbnail = Decode(found.Bytes),
                });
            }

            if (Images.Count == 0)
            {
                Error = L.NoImagesFound;
            }
        }
        catch (Exception ex)
        {
            // Errors go to the owner, and the finally block still marks the search as done and
            // revalidates.
            Owner.Fail(ex);
        }
        finally
        {
            IsSearching = false;
            HasSearched = true;
            Revalidate();
        }
    }

    [RelayCommand]
    private void ToggleAll()
    {
        // One click selects everything, the next clears it — the half-checked
        // state from toggling rows by hand reads as "none".
        var all = Images.Any(static image => !image.IsSelected);
        // If any tile is unchecked, all become checked; only when every tile is already checked
        // are all cleared. So three tiles with one unchecked end up all checked.
        foreach (var image in Images)
        {
            image.IsSelected = all;
        }

        Revalidate();
    }

    protected override Task ExecuteAsync()
    {
        // The chosen IDs are copied into a list before the asynchronous run, so later checkbox
        // changes do not alter the request.
        var chosen = Images.Where(static image => image.IsSelected).Select(static image => image.Id).ToList();
        if (chosen.Count == 0)
        {
            Error = L.NoImagesFound;
            return Task.CompletedTask;
        }

        return Owner.RunIntoFolderAsync(
            Kind,
            directory => new ImageExtractRequest
            {
                SourcePath = Owner.SourcePath,
                Password = Owner.Password,
                OutputDirectory = directory,
                MinimumWidth = Floor,
                MinimumHeight = Floor,
                Selected = chosen,
            },
            PdfToolbox.SuggestName(Owner.SourcePath, Kind));
    }

    /// <summary>
    /// Thumbnails are decoded at a fixed 180 px width, so the grid never holds
    /// full-size images.
    /// </summary>
    private static Bitmap? Decode(byte[] bytes)
    {
        try
        {
            using var memory = new MemoryStream(bytes);
            // The decoder is given a target width of 180 px.
            return Bitmap.DecodeToWidth(memory, 180, BitmapInterpolationMode.HighQuality);
        }
        catch (Exception)
        {
            // One image that will not decode must not take the whole grid
            // down — the bytes still save.
            return null;
        }
    }

    private void Release()
    {
        foreach (var image in Images)
        {
            // Each thumbnail bitmap is disposed before its tile is dropped from the list.
            image.Thumbnail?.Dispose();
        }

        Images.Clear();
    }
}
