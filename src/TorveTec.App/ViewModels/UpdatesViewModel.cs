using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using TorveTec.App.Localization;
using TorveTec.App.Services;
using TorveTec.Core.Services;
using TorveTec.Core.Updates;

namespace TorveTec.App.ViewModels;

/// <summary>
/// The Updates page, one object for all of its four moods.
/// Checking, up to date, a version on offer, and a failed check.
/// </summary>
public sealed partial class UpdatesViewModel : ObservableObject
{
    private readonly IUpdateService _service;
    private readonly IShellService _shell;
    private readonly AppSettings _settings;
    private CancellationTokenSource? _download;
    private string? _readyPath;

    [ObservableProperty]
    private UpdateMood mood;

    [ObservableProperty]
    private bool isAvailable;

    [ObservableProperty]
    private bool isOpen;

    [ObservableProperty]
    private bool isDownloading;

    [ObservableProperty]
    private double progress;

    [ObservableProperty]
    private bool isVerifying;

    [ObservableProperty]
    private bool isReady;

    [ObservableProperty]
    private string? error;

    [ObservableProperty]
    private bool checkOnStart;

    private UpdatePackage? _package;
    private UpdateFeed? _feed;

    [ObservableProperty]
    private LocalizedStrings strings = Loc.Instance.Strings;

    [ObservableProperty]
    private string statusTitle = string.Empty;

    [ObservableProperty]
    private string statusDetail = string.Empty;

    [ObservableProperty]
    private string chipText = string.Empty;

    [ObservableProperty]
    private string newVersion = string.Empty;

    [ObservableProperty]
    private string publishedLine = string.Empty;

    [ObservableProperty]
    private string installedLine = string.Empty;

    [ObservableProperty]
    private string packageName = string.Empty;

    [ObservableProperty]
    private string packageSize = string.Empty;

    [ObservableProperty]
    private string progressLine = string.Empty;

    private string _detailsUrl = string.Empty;

    /// <summary>Creates the model, reading whether to check on start.</summary>
    public UpdatesViewModel(IUpdateService service, IShellService shell, AppSettings settings)
    {
        _service = service;
        _shell = shell;
        _settings = settings;
        CheckOnStart = settings.CheckForUpdates;
        // Fills the status lines for the initial mood before the page is first shown.
        Refresh();
    }

    /// <summary>A model with no service behind it, for design time.</summary>
    public UpdatesViewModel()
        : this(new NullUpdateService(), new NullShellService(), new AppSettings())
    {
    }

    /// <summary>True while a check is running.</summary>
    public bool MoodIsBusy => Mood == UpdateMood.Busy;

    /// <summary>True when the installed build is the published one.</summary>
    public bool MoodIsUpToDate => Mood == UpdateMood.UpToDate;

    /// <summary>True when a newer version is on offer.</summary>
    public bool MoodIsAvailable => Mood == UpdateMood.Available;

    /// <summary>True when the check could not be completed.</summary>
    public bool MoodIsFailed => Mood == UpdateMood.Failed;

    /// <summary>
    /// True where the app can hand the payload to the installer.
    /// </summary>
    public bool CanInstallItself => _service.Host.CanInstallItself;

    /// <summary>
    /// What to tell the user about finishing an update by hand.
    /// Empty where that needs no telling.
    /// </summary>
    public string ManualNote => _service.Host.Os switch
    {
        HostOs.Linux => Strings.ManualInstallLinux,
        HostOs.Android => Strings.ManualInstallAndroid,
        _ => string.Empty,
    };

    /// <summary>Whether there is an extra line to show.</summary>
    public bool HasManualNote => ManualNote.Length > 0;

    /// <summary>
    /// The release notes of the version on offer.
    /// </summary>
    public IReadOnlyList<string> Notes { get; private set; } = Array.Empty<string>();

    /// <summary>
    /// Each change of the box is saved at once. Setting it in the constructor also saves here when
    /// the stored value is true, because the handler runs only when the value actually changes.
    /// </summary>
    partial void OnCheckOnStartChanged(bool value)
    {
        _settings.CheckForUpdates = value;
        SettingsStore.Save(_settings);
    }

    /// <summary>Asks the host once a day, and only where the user allows it.</summary>
    public async Task CheckOnStartupAsync(CancellationToken cancellationToken = default)
    {
        // Both the user setting and the host must allow a check; either one alone stops it.
        if (!_settings.CheckForUpdates || !_service.Host.ChecksForUpdates)
        {
            return;
        }

        // The limit is a rolling day. A check 20 hours ago skips this one and a check 25 hours ago
        // does not. A stored time in the future gives a negative gap, so it also skips.
        if (_settings.LastUpdateCheck is { } last
            && DateTimeOffset.UtcNow - last < TimeSpan.FromDays(1))
        {
            return;
        }

        await RunCheckAsync(cancellationToken).ConfigureAwait(true);
    }

    [RelayCommand]
    private Task CheckNowAsync() => RunCheckAsync(CancellationToken.None);

    private async Task RunCheckAsync(CancellationToken cancellationToken)
    {
        // The startup check and the button can overlap, and a second run would race the first over
        // Mood and the settings.
        if (Mood == UpdateMood.Busy)
        {
            return;
        }

        Mood = UpdateMood.Busy;
        // Runs before the await so the busy title and feed address appear while the request is in
        // flight.
        Refresh();

        // Resuming on the captured context lets the code below set bound properties.
        var status = await _service.CheckAsync(
            AboutViewModel.AppVersion, _settings.SkippedVersion, cancellationToken)
            .ConfigureAwait(true);

        // Stamped before the result is looked at, so a failed check also counts toward the one-day
        // limit.
        _settings.LastUpdateCheck = DateTimeOffset.UtcNow;
        SettingsStore.Save(_settings);

        if (status is null)
        {
            Mood = UpdateMood.Failed;
            Refresh();
            return;
        }

        if (status.Outcome == UpdateOutcome.Available
            && status.Feed is { } feed
            && status.Package is { } package)
        {
            Fill(feed, package);
            Mood = UpdateMood.Available;
        }
        else if (status.Outcome == UpdateOutcome.NoPackage && status.Feed is { } sameVersion)
        {
            // A newer version exists but no package fits this build.
            // Saying "up to date" here would be wrong.
            Fill(sameVersion, package: null);
            Mood = UpdateMood.Available;
        }
        else
        {
            Mood = UpdateMood.UpToDate;
        }

        Refresh();
    }

    private void Fill(UpdateFeed feed, UpdatePackage? package)
    {
        NewVersion = feed.Version;
        // Only English gets "en"; every other language gets the "es" notes.
        Notes = feed.NotesFor(Localization.Loc.Instance.Effective == AppLanguage.English ? "en" : "es");
        // Notes is a plain property, so its change has to be raised by hand.
        OnPropertyChanged(nameof(Notes));

        var size = package is null ? string.Empty : OutputPath.HumanSize(package.Bytes);
        var published = feed.Published?.ToString("d") ?? string.Empty;

        // With no date, only the size is shown. With no package the size is empty too, so the line
        // can be blank.
        PublishedLine = published.Length > 0
            ? Strings.PublishedOn(published, size)
            : size;
        InstalledLine = Strings.YouHave(AboutViewModel.AppVersion);
        PackageName = package?.FileName ?? string.Empty;
        PackageSize = size;

        // Stays null when no package fits this build, which makes Download do nothing.
        _package = package;
        _feed = feed;
        _detailsUrl = feed.DetailsUrl;
    }

    private void Refresh()
    {
        (StatusTitle, StatusDetail) = Mood switch
        {
            UpdateMood.Busy => (Strings.CheckingUpdates, _service.FeedUrl),
            UpdateMood.UpToDate => (Strings.UpToDate, Checked()),
            UpdateMood.Available => (Strings.NewVersion(NewVersion), PublishedLine),
            UpdateMood.Failed => (Strings.CheckFailed, Strings.OpenDownloadsPage),
            _ => (Strings.Updates, Checked()),
        };

        // Also true when no compatible package exists, so the chip still announces the newer
        // version.
        IsAvailable = Mood == UpdateMood.Available;
        ChipText = IsAvailable ? Strings.UpdateChip(NewVersion) : string.Empty;

        // These values are computed from Mood, the host and Strings, so nothing raises them on its
        // own.
        OnPropertyChanged(nameof(MoodIsBusy));
        OnPropertyChanged(nameof(MoodIsUpToDate));
        OnPropertyChanged(nameof(MoodIsAvailable));
        OnPropertyChanged(nameof(MoodIsFailed));
        OnPropertyChanged(nameof(CanInstallItself));
        OnPropertyChanged(nameof(ManualNote));
        OnPropertyChanged(nameof(HasManualNote));
    }

    private string Checked()
        => _settings.LastUpdateCheck is { } when
            ? Strings.CheckedAt(when.ToLocalTime().ToString("g"))
            : string.Empty;

    /// <summary>
    /// Opens the details when a version is on offer.
    /// </summary>
    [RelayCommand]
    private void Show()
    {
        // Each opening starts from cleared progress and error, whatever the last download left.
        if (Mood == UpdateMood.Available)
        {
            Error = null;
            IsReady = false;
            IsDownloading = false;
            IsVerifying = false;
            Progress = 0;
            IsOpen = true;
        }
    }

    [RelayCommand]
    private void Close()
    {
        IsOpen = false;
        // Closing the page also stops any download in flight.
        Cancel();
    }

    [RelayCommand]
    private void NotNow() => Close();

    [RelayCommand]
    private void Skip()
    {
        // The stored version is passed to the next check as the skipped one.
        _settings.SkippedVersion = NewVersion;
        SettingsStore.Save(_settings);
        // Shows up to date at once, without asking the feed again.
        Mood = UpdateMood.UpToDate;
        Refresh();
        Close();
    }

    [RelayCommand]
    private Task OpenDetailsAsync() => _shell.OpenUrlAsync(
        _detailsUrl.Length > 0 ? _detailsUrl : "https://vendor.example/");

    [RelayCommand]
    private async Task DownloadAsync()
    {
        // Taken once, so a check that replaces _package meanwhile does not change this download.
        var package = _package;
        if (package is null || IsDownloading)
        {
            return;
        }

        Error = null;
        IsDownloading = true;
        Progress = 0;
        ProgressLine = string.Empty;
        var download = _download = new CancellationTokenSource();

        try
        {
            var total = OutputPath.HumanSize(package.Bytes);
            // Progress<T> posts to the context it was created on. Because this runs from a command
            // on the UI thread, the callbacks can set bound properties.
            var progress = new Progress<DownloadProgress>(p =>
            {
                Progress = p.Fraction;
                // The whole file is in: what follows is the hash check.
                IsVerifying = p.Total > 0 && p.Received >= p.Total;
                ProgressLine = Strings.DownloadedOf(OutputPath.HumanSize(p.Received), total);
            });

            var path = await _service
                .DownloadAsync(package, progress, download.Token)
                .ConfigureAwait(true);

            // A null here means the file failed its hash check, and the
            // person is told so rather than asked to run it anyway.
            IsDownloading = false;
            IsVerifying = false;
            if (path is null)
            {
                Error = Strings.HashMismatchBody;
                return;
            }

            _readyPath = path;
            IsReady = true;
        }
        catch (OperationCanceledException)
        {
            // A cancelled download sets no error, so it does not read as a failure. A newer
            // download started meanwhile keeps its flag.
            if (_download == download) IsDownloading = false;
        }
        finally
        {
            download.Dispose();
            // Cleared so a later Cancel finds nothing to cancel, unless a newer download holds it.
            if (_download == download) _download = null;
        }
    }

    /// <summary>Stops the download in flight, if there is one.</summary>
    [RelayCommand]
    private void Cancel()
    {
        // With no download running, only the flags are cleared.
        _download?.Cancel();
        IsDownloading = false;
        IsVerifying = false;
    }

    [RelayCommand]
    private async Task InstallAsync()
    {
        if (_readyPath is null)
        {
            return;
        }

        if (await _service.InstallAsync(_readyPath).ConfigureAwait(true))
        {
            InstallStarted?.Invoke(this, EventArgs.Empty);
        }
        else
        {
            // No installer to hand over to; show the file instead.
            await _shell.RevealInFolderAsync(_readyPath).ConfigureAwait(true);
            // The page closes only on this path. When the installer starts, the event below is
            // raised instead.
            IsOpen = false;
        }
    }

    /// <summary>Raised once the installer has been started.</summary>
    public event EventHandler? InstallStarted;

    [RelayCommand]
    private Task OpenDownloadsAsync() => _shell.OpenUrlAsync("https://vendor.example/");

    /// <summary>Reloads the strings for the current language.</summary>
    public void ApplyLanguage()
    {
        Strings = Loc.Instance.Strings;
        // Rebuilds every text from the new strings, the offered version's lines first.
        if (_feed is { } feed) Fill(feed, _package);
        Refresh();
    }
}
