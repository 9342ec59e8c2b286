/*
 * Drives the main window's document flow. OpenFileAsync reads a PDF's details and a preview
 * session off the UI thread, and Show then fills the page slots, hands the document to the tools
 * and records it as recent; the Screen value decides which card the window draws. ConvertAsync
 * sends the document to the conversion service with the chosen format, pages and options, tracks
 * the run in _converting and turns its progress into a percentage and time estimates.
 * CloseDocument drops the document, disposes its session, clears the pages and cancels any running
 * conversion, whose end then leaves the screen alone.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using Avalonia.Input.Platform;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using TorveTec.App.Localization;
using TorveTec.App.Services;
using TorveTec.App.ViewModels.Compare;
using TorveTec.Core;
using TorveTec.Core.Models;
using TorveTec.Core.Pdf;
using TorveTec.Core.Services;

namespace TorveTec.App.ViewModels;

/// <summary>What the main screen shows for the document.</summary>
public enum MainScreen { Empty, Loading, Password, Damaged, Document, Converting, Result }

/// <summary>The sections of the main window's mode bar.</summary>
public enum MainSection { Convert, Tools, Merge }

/// <summary>
/// The main window: the open document with its details and pages, the conversion, the sections of
/// the mode bar, and the app-wide settings, About and updates.
/// </summary>
public sealed partial class MainViewModel : ObservableObject
{
    /// <summary>
    /// The zoom commands clamp to these bounds, and each step multiplies or divides by 1.25.
    /// </summary>
    private const double MinimumZoom = 0.25;
    private const double MaximumZoom = 3;

    private readonly ConversionService _conversion;
    private readonly PdfMergeService _merge;
    private readonly PdfDocumentReader _reader = new();
    private IFileDialogs? _dialogs;
    private IShellService _shell = App.Shell;
    private IClipboard? _clipboard;
    private PdfPreviewSession? _session;
    /// <summary>
    /// The token source of the conversion in progress; ConvertAsync compares its own run with it to
    /// tell whether it is still the current one.
    /// </summary>
    private CancellationTokenSource? _converting;
    /// <summary>
    /// Local path of the last result, or null when the result went to a stream target; the open and
    /// reveal commands do nothing while it is null.
    /// </summary>
    private string? _resultPath;
    private ConversionResult? _result;
    private TimeSpan _resultElapsed;
    /// <summary>
    /// Replaced by Attach; while false, every conversion asks for a save target instead of writing
    /// into SaveFolder.
    /// </summary>
    private bool _supportsLocalFileExport = true;

    public MainViewModel(ToolsViewModel tools, IUpdateService updateService, ConversionService conversion, PdfMergeService merge)
    {
        Tools = tools;
        _conversion = conversion;
        _merge = merge;
        Settings = SettingsStore.Load();
        // Updates shares the loaded settings object, and its install event is passed on as this
        // view model's InstallStarted.
        Updates = new UpdatesViewModel(updateService, App.Shell, Settings);
        Updates.InstallStarted += (_, e) => InstallStarted?.Invoke(this, e);
        Formats = [.. OutputFormatInfo.All.Select(format => new FormatChoice(format))];
        // The first format starts selected, so a format is chosen from the start.
        Formats[0].IsSelected = true;
        // IsExcel is derived from the selection, so a change on any choice raises it.
        foreach (var choice in Formats) choice.PropertyChanged += (_, _) => OnPropertyChanged(nameof(IsExcel));
        Recent = [.. Settings.Recent];
        // ApplyLanguage runs on every later language change and once now, so the labels start in
        // the current language.
        Loc.Instance.LanguageChanged += (_, _) => ApplyLanguage();
        ApplyLanguage();
    }

    /// <summary>Raised once an update's installer has started and the app should close.</summary>
    public event EventHandler? InstallStarted;

    public ToolsViewModel Tools { get; }
    public UpdatesViewModel Updates { get; }
    public AboutViewModel About { get; } = new();
    public AppSettings Settings { get; }
    public IReadOnlyList<FormatChoice> Formats { get; }
    public ObservableCollection<RecentFile> Recent { get; }
    public ObservableCollection<ComparePageSlot> Pages { get; } = [];

    [ObservableProperty] private LocalizedStrings strings = Loc.Instance.Strings;
    [ObservableProperty] private MainSection section;
    [ObservableProperty] private MainScreen screen;
    [ObservableProperty] private PdfDocumentInfo? document;
    [ObservableProperty] private string? password;
    [ObservableProperty] private string? passwordError;
    [ObservableProperty] private string? pendingPath;
    [ObservableProperty] private string errorTitle = string.Empty;
    [ObservableProperty] private string errorBody = string.Empty;
    [ObservableProperty] private double zoom = 1;
    [ObservableProperty] private bool allPages = true;
    [ObservableProperty] private string pageRange = string.Empty;
    [ObservableProperty] private string? rangeError;
    [ObservableProperty] private bool includeImages = true;
    [ObservableProperty] private bool keepTables = true;
    [ObservableProperty] private bool excelSingleSheet;
    [ObservableProperty] private string saveFolder = string.Empty;
    [ObservableProperty] private bool openFolderWhenDone;
    [ObservableProperty] private string progressTitle = string.Empty;
    [ObservableProperty] private string progressDetail = string.Empty;
    [ObservableProperty] private double progressPercent;
    [ObservableProperty] private string elapsedText = string.Empty;
    [ObservableProperty] private string remainingText = string.Empty;
    [ObservableProperty] private string resultName = string.Empty;
    [ObservableProperty] private string resultFolder = string.Empty;
    [ObservableProperty] private string? notice;
    [ObservableProperty] private bool isAboutOpen;

    public bool IsEmpty => Screen == MainScreen.Empty;
    public bool IsLoading => Screen == MainScreen.Loading;
    public bool AsksPassword => Screen == MainScreen.Password;
    public bool IsDamaged => Screen == MainScreen.Damaged;
    public bool HasDocument => Document is not null;
    public bool ShowsDocument => Screen == MainScreen.Document;
    public bool IsConverting => Screen == MainScreen.Converting;
    public bool ShowsResult => Screen == MainScreen.Result;
    public bool HasRecent => Recent.Count > 0;
    public bool HasNotice => !string.IsNullOrEmpty(Notice);
    public bool HasText => Document?.HasExtractableText ?? true;
    public bool NoText => Document is { HasExtractableText: false };
    public bool IsExcel => SelectedFormat?.Format == OutputFormat.Excel;
    public bool ShowsConvert => Section == MainSection.Convert;
    public bool ShowsTools => Section == MainSection.Tools;
    public bool ShowsMerge => Section == MainSection.Merge;

    /// <summary>The mode bar's tabs, as radio buttons bind them.</summary>
    public bool IsConvertSection
    {
        get => Section == MainSection.Convert;
        // Only a true value is taken: a radio group also sets false on the tab being left, and
        // that must not change the section.
        set { if (value) Section = MainSection.Convert; }
    }

    public bool IsToolsSection
    {
        get => Section == MainSection.Tools;
        set { if (value) Section = MainSection.Tools; }
    }

    public bool IsMergeSection
    {
        get => Section == MainSection.Merge;
        set { if (value) Section = MainSection.Merge; }
    }

    /// <summary>
    /// Null when the selected choice is disabled, and ConvertAsync then returns without converting.
    /// </summary>
    public FormatChoice? SelectedFormat => Formats.FirstOrDefault(choice => choice.IsSelected && choice.IsEnabled);

    public string FileName => Document?.FileName ?? string.Empty;
    public string PagesText => Document is null ? string.Empty : Document.PageCount.ToString(System.Globalization.CultureInfo.CurrentCulture);
    public string SizeText => Document is null ? string.Empty : OutputPath.HumanSize(Document.SizeBytes);
    public string VersionText => Document?.PdfVersion ?? string.Empty;
    public string ExtractableText => HasText ? Strings.Yes : Strings.No;
    public string ProtectedText => Document?.IsEncrypted == true ? Strings.Yes : Strings.No;
    public string StatusText => Document is null ? Strings.Ready
        : Document.HasExtractableText ? Strings.PdfLoaded(Document.PagesWithText) : Strings.NoExtractableTextStatus;
    /// <summary>
    /// Pages without extractable text: 10 pages with 7 text pages gives 3.
    /// </summary>
    public string ScannedText => Document is null ? string.Empty : Strings.ScannedPages(Document.PageCount - Document.PagesWithText);
    public string PasswordPrompt => Strings.FileNeedsPassword(Path.GetFileName(PendingPath ?? string.Empty));
    public string AllPagesText => Strings.AllPages(Document?.PageCount ?? 0);
    /// <summary>
    /// Rounded to a whole percent: a zoom of 1.5625 shows as 156 %.
    /// </summary>
    public string ZoomText => $"{Math.Round(Zoom * 100)} %";
    public string PageCountText => Document is null ? string.Empty : Strings.PagesCount(Document.PageCount);
    public string VersionLine => Strings.VersionLine(AboutViewModel.AppVersion, AboutViewModel.Build);
    public bool CanRevealResult => _shell.CanRevealInFolder;

    // The result card's lines, in the language in force.
    public string ResultSummary => _result is not { Document: var document } ? string.Empty
        : Strings.PagesConverted(document.Pages.Count, Document?.PageCount ?? document.Pages.Count, Math.Round(_resultElapsed.TotalSeconds, 1).ToString(System.Globalization.CultureInfo.CurrentCulture));
    /// <summary>
    /// Like the summary above, this reads the stored _result each time it is asked, so it is empty
    /// before any result and follows a language change; the summary rounds seconds to one decimal,
    /// showing 12.34 as 12.3.
    /// </summary>
    public string ResultDetail => _result is not { Document: var document } ? string.Empty
        : $"{Strings.TablesDetected}: {document.TableCount} · {Strings.PagesWithTables}: {_result.PagesWithTables} · {Strings.EmbeddedImages}: {document.ImageCount}";

    /// <summary>Takes the window's dialogs, shell, clipboard and printer, and hands them to the tools.</summary>
    public void Attach(TopLevelServices services)
    {
        // The window's services replace the app-wide defaults set in the field initialisers.
        _dialogs = services.Dialogs;
        _shell = services.Shell;
        _clipboard = services.Clipboard;
        _printer = services.Printer;
        _supportsLocalFileExport = services.SupportsLocalFileExport;
        Tools.Attach(services);
        OnPropertyChanged(nameof(CanRevealResult));
        // Printers are loaded again because the printer service has just been replaced.
        LoadPrinters();
        // A file the host handed in (command line, share) opens once there is a window.
        if (App.StartupFile is { } file)
        {
            // Cleared first so that a later Attach does not open the file again; the open is
            // started without being awaited.
            App.StartupFile = null;
            _ = OpenFileAsync(file);
        }
    }

    // ------------------------------------------------------------------
    // Opening
    // ------------------------------------------------------------------

    [RelayCommand]
    private async Task OpenPdfAsync()
    {
        if (_dialogs is null) return;
        var path = await _dialogs.PickPdfAsync();
        if (path is not null) await OpenFileAsync(path);
    }

    [RelayCommand]
    private Task OpenRecentAsync(RecentFile? entry) => entry is null ? Task.CompletedTask : OpenFileAsync(entry.Path);

    /// <summary>Opens a PDF picked, dropped, pasted, passed on the command line or chosen from the recent list.</summary>
    public async Task OpenFileAsync(string path, string? password = null)
    {
        // Any open switches to the Convert section, whatever section was showing.
        Section = MainSection.Convert;
        // Kept through the password and damaged screens so that Unlock and Retry know which file
        // to open again.
        PendingPath = path;
        PasswordError = null;
        Notice = null;
        // The open document goes first, so a password or damaged card is not drawn under it.
        CloseDocument();
        Screen = MainScreen.Loading;
        try
        {
            // Both reads parse every page, so they run off the UI thread.
            var (info, session) = await Task.Run(() =>
            {
                var inspected = _reader.Inspect(path, password);
                // The session stays open for the page previews; CloseDocument disposes it when the
                // document is closed or replaced.
                return (inspected, _reader.OpenPreviewSession(path, password));
            });
            Show(info, session, password);
        }
        catch (PdfPasswordRequiredException)
        {
            // A file that needs a password starts with an empty field; a wrong password keeps the
            // typed one and shows the error instead.
            Password = null;
            Screen = MainScreen.Password;
        }
        catch (PdfIncorrectPasswordException)
        {
            PasswordError = Strings.WrongPassword;
            Screen = MainScreen.Password;
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            // Cancellation is not caught and reaches the caller; every other failure shows the
            // damaged card.
            ErrorTitle = Strings.DamagedTitle;
            ErrorBody = Strings.DamagedBody;
            Screen = MainScreen.Damaged;
        }
    }

    /// <summary>
    /// Reopens the pending file with the typed password, reading the file again from the start.
    /// </summary>
    [RelayCommand]
    private Task UnlockAsync() => PendingPath is null ? Task.CompletedTask : OpenFileAsync(PendingPath, Password);

    [RelayCommand]
    private Task RetryAsync() => PendingPath is null ? Task.CompletedTask : OpenFileAsync(PendingPath);

    /// <summary>Back to the empty screen, dropping the document.</summary>
    [RelayCommand]
    private void RemoveFile()
    {
        CloseDocument();
        PendingPath = null;
        Password = null;
        Screen = MainScreen.Empty;
    }

    private void Show(PdfDocumentInfo info, PdfPreviewSession session, string? password)
    {
        CloseDocument();
        _session = session;
        Document = info;
        Password = password;
        SaveFolder = info.Directory ?? string.Empty;
        AllPages = true;
        PageRange = string.Empty;
        foreach (var choice in Formats) choice.ApplyLanguage(Strings, info.HasExtractableText);
        // One slot per page, sized from the session's page size at the current zoom, so the layout
        // is complete before any preview is drawn.
        for (var number = 1; number <= session.PageCount; number++)
        {
            var size = session.PageSizes[number - 1];
            var page = new ComparePageSlot(number, size.Width, size.Height);
            page.Rescale(Zoom);
            Pages.Add(page);
        }
        Tools.SetDocument(info.FilePath, password, info.IsEncrypted, info.PageCount, session);
        Remember(info);
        Screen = MainScreen.Document;
        // Previews load in the background; the method returns with the Document screen already
        // showing.
        _ = LoadPagesAsync(session);
    }

    /// <summary>Reads the pages' previews one after another, until the document changes.</summary>
    private async Task LoadPagesAsync(PdfPreviewSession session)
    {
        // Iterates a copy, so clearing Pages for another document does not break the loop; the
        // session check then stops it.
        foreach (var page in Pages.ToList())
        {
            // A different or null _session means that this document was closed or replaced.
            if (!ReferenceEquals(session, _session)) return;
            try
            {
                // Pages are read one at a time off the UI thread; an exception ends the loop, so
                // no later page gets a preview either.
                page.Preview = await Task.Run(() => session.Read(page.Number));
            }
            catch (Exception)
            {
                // Closed while reading, or a page that cannot be drawn: it stays blank.
                return;
            }
        }
    }

    private void CloseDocument()
    {
        // A running conversion stops as Cancel stops it, and its end leaves the next screen alone.
        _converting?.Cancel();
        // With _converting null, the cancelled run sees that it is no longer current and leaves
        // the screen and notice untouched.
        _converting = null;
        Tools.Clear();
        Pages.Clear();
        _session?.Dispose();
        _session = null;
        Document = null;
        // With no document, every format choice is offered as it would be for a file with text.
        foreach (var choice in Formats) choice.ApplyLanguage(Strings, true);
    }

    private void Remember(PdfDocumentInfo info)
    {
        // Matching uses OutputPath.IsSamePath, so a file opened again moves to the top instead of
        // being listed twice.
        var existing = Recent.FirstOrDefault(entry => OutputPath.IsSamePath(entry.Path, info.FilePath));
        if (existing is not null) Recent.Remove(existing);
        // Newest first, with at most eight entries: adding a ninth drops the oldest one from the
        // end.
        Recent.Insert(0, new RecentFile(info.FilePath, info.PageCount));
        while (Recent.Count > 8) Recent.RemoveAt(Recent.Count - 1);
        // The list is written back into the settings and saved to the settings store straight
        // away.
        Settings.Recent = [.. Recent];
        SettingsStore.Save(Settings);
        OnPropertyChanged(nameof(HasRecent));
    }

    // ------------------------------------------------------------------
    // Preview
    // ------------------------------------------------------------------

    [RelayCommand]
    private void ZoomIn() => Zoom = Math.Min(Zoom * 1.25, MaximumZoom);

    /// <summary>
    /// Zoom steps by a factor of 1.25 both ways: ZoomIn from 2.56 would give 3.2 and is held at 3,
    /// and ZoomOut from 0.3 would give 0.24 and is held at 0.25.
    /// </summary>
    [RelayCommand]
    private void ZoomOut() => Zoom = Math.Max(Zoom / 1.25, MinimumZoom);

    partial void OnZoomChanged(double value)
    {
        // Every page slot is rescaled to the new zoom; ZoomText is derived, so it is raised here.
        foreach (var page in Pages) page.Rescale(value);
        OnPropertyChanged(nameof(ZoomText));
    }

    // ------------------------------------------------------------------
    // Converting
    // ------------------------------------------------------------------

    [RelayCommand]
    private async Task BrowseAsync()
    {
        if (_dialogs is null) return;
        var folder = await _dialogs.PickFolderAsync();
        if (folder is not null) SaveFolder = folder;
    }

    [RelayCommand]
    private async Task ConvertAsync()
    {
        // Nothing happens without a document or when no enabled format is selected.
        if (Document is not { } info || SelectedFormat is not { } choice) return;

        IReadOnlyList<int> pages = [];
        // With all pages chosen the page list stays empty; otherwise the range is parsed against
        // the page count, and an invalid one stops here with an error.
        if (!AllPages && !PageRangeParser.TryParse(PageRange, info.PageCount, out pages, out _))
        {
            RangeError = Strings.RangeInvalid;
            return;
        }
        RangeError = null;

        var format = choice.Format;
        var name = Path.GetFileNameWithoutExtension(info.FileName) + format.Extension();
        string output;
        SaveTarget? target = null;
        if (_supportsLocalFileExport && Directory.Exists(SaveFolder))
        {
            // Used only when the platform allows local files and SaveFolder exists; the output is
            // whatever path OutputPath.Unique returns for the source's base name plus the format's
            // extension.
            output = OutputPath.Unique(SaveFolder, name);
        }
        else
        {
            // No folder to write into: the user picks the file, which may live anywhere.
            if (_dialogs is null || (target = await _dialogs.PickSaveTargetAsync(name, format)) is null) return;
            // A target without a local path gets a temporary file, which is copied into its stream
            // after the conversion.
            output = target.LocalPath ?? Path.Combine(Path.GetTempPath(), name);
        }

        // Each run has its own token source, and _converting marks the current one for the stale
        // checks below.
        var run = _converting = new CancellationTokenSource();
        var clock = Stopwatch.StartNew();
        ProgressTitle = Strings.ConvertingTo(choice.ShortName);
        ProgressDetail = string.Empty;
        ProgressPercent = 0;
        ElapsedText = RemainingText = string.Empty;
        Notice = null;
        Screen = MainScreen.Converting;
        // Each progress report carries the time since the clock started, for the elapsed and
        // remaining texts.
        var progress = new Progress<ConversionProgress>(p => Report(p, clock.Elapsed));
        try
        {
            var result = await _conversion.ConvertAsync(new ConversionRequest
            {
                SourcePath = info.FilePath,
                Password = Password,
                Format = format,
                OutputPath = output,
                Pages = pages,
                IncludeImages = IncludeImages,
                KeepTables = KeepTables,
                ExcelSheets = ExcelSingleSheet ? ExcelSheets.Single : ExcelSheets.PerTable,
            }, progress, run.Token);
            // The document was closed or another run replaced this one, so the result is ignored
            // and the screen is left as it is.
            if (run != _converting) return;

            if (target is { LocalPath: null })
            {
                await using (var source = File.OpenRead(output))
                await using (var destination = await target.OpenWriteAsync())
                {
                    await source.CopyToAsync(destination);
                }
                // The temporary file is deleted once its bytes are in the target.
                File.Delete(output);
            }
            ShowResult(result, target, clock.Elapsed);
            // Applies only to a local result, since _resultPath is null for stream targets.
            if (OpenFolderWhenDone && _resultPath is not null) await _shell.RevealInFolderAsync(_resultPath);
        }
        catch (OperationCanceledException)
        {
            if (run != _converting) return;
            Notice = Strings.ConversionCanceled;
            Screen = MainScreen.Document;
        }
        catch (Exception ex)
        {
            if (run != _converting) return;
            // A failure goes back to the document screen with a notice chosen by exception type;
            // the damaged text is the fallback.
            Notice = ex switch
            {
                PdfOutputIsSourceException => Strings.OutputIsSourceBody,
                PdfNoTextException => Strings.NoTextBody,
                PdfConversionException { Problem: PdfProblem.WriteFailed } or IOException or UnauthorizedAccessException => Strings.WriteFailedTitle + " " + Strings.WriteFailedBody,
                _ => Strings.DamagedBody,
            };
            Screen = MainScreen.Document;
        }
        finally
        {
            // The run's own token source is always disposed, but _converting is cleared only if it
            // still points to this run.
            run.Dispose();
            if (run == _converting) _converting = null;
        }
    }

    private void Report(ConversionProgress p, TimeSpan elapsed)
    {
        // Reading is the larger part of the work; writing takes the last fifth.
        var fraction = p.Total == 0 ? 0 : (double)p.Current / p.Total;
        // Example: reading page 5 of 10 gives 0.5 * 0.8 = 0.4, shown as 40; writing part 1 of 4
        // gives 0.8 + 0.25 * 0.2 = 0.85. A total of zero counts as no progress, and any other
        // stage counts as done.
        var overall = p.Stage switch
        {
            ConversionStage.Reading => fraction * 0.8,
            ConversionStage.Writing => 0.8 + fraction * 0.2,
            _ => 1,
        };
        ProgressDetail = p.Stage switch
        {
            ConversionStage.Reading => Strings.ConvertingPage(p.Current, p.Total),
            ConversionStage.Writing => Strings.Writing(p.Current, p.Total),
            _ => string.Empty,
        };
        ProgressPercent = overall * 100;
        ElapsedText = $"{Strings.Elapsed}: {Strings.Seconds(Math.Round(elapsed.TotalSeconds))}";
        // The remaining time scales the elapsed time by what is left: 8 s at 0.4 gives 8 * 0.6 /
        // 0.4 = 12 s. Below 5 % it shows Calculating, which also avoids dividing by zero at the
        // start.
        RemainingText = $"{Strings.TimeRemaining}: " + (overall < 0.05
            ? Strings.Calculating
            : Strings.Seconds(Math.Round(elapsed.TotalSeconds * (1 - overall) / overall)));
    }

    private void ShowResult(ConversionResult result, SaveTarget? target, TimeSpan elapsed)
    {
        // A stream target has no file path, so this stays null and the open and reveal commands do
        // nothing.
        _resultPath = target is { LocalPath: null } ? null : result.OutputPath;
        ResultName = target?.DisplayName ?? Path.GetFileName(result.OutputPath);
        // For a stream target the folder line shows the mobile destination text; otherwise it
        // shows the output's directory.
        ResultFolder = target is { LocalPath: null } ? Strings.MobileDestination : Path.GetDirectoryName(result.OutputPath) ?? string.Empty;
        _result = result;
        _resultElapsed = elapsed;
        Screen = MainScreen.Result;
    }

    [RelayCommand]
    private void CancelConversion() => _converting?.Cancel();

    [RelayCommand]
    private async Task OpenResultFileAsync()
    {
        if (_resultPath is not null) await _shell.OpenFileAsync(_resultPath);
    }

    [RelayCommand]
    private async Task OpenResultFolderAsync()
    {
        if (_resultPath is not null) await _shell.RevealInFolderAsync(_resultPath);
    }

    /// <summary>Back to the document, to convert it again.</summary>
    [RelayCommand]
    private void ConvertAnother() => Screen = Document is null ? MainScreen.Empty : MainScreen.Document;

    // ------------------------------------------------------------------
    // Theme, language, About
    // ------------------------------------------------------------------

    [RelayCommand]
    private void SetTheme(AppTheme theme)
    {
        ThemeSwitcher.Apply(theme);
        Settings.Theme = theme;
        SettingsStore.Save(Settings);
    }

    [RelayCommand]
    private void SetLanguage(AppLanguage language)
    {
        Settings.Language = language;
        SettingsStore.Save(Settings);
        // The setting is saved before the switch; the relabelling itself is done by ApplyLanguage,
        // which the constructor hooks to Loc's LanguageChanged event.
        Loc.Instance.Apply(language);
    }

    [RelayCommand]
    private void ShowAbout() => IsAboutOpen = true;

    [RelayCommand]
    private void CloseAbout() => IsAboutOpen = false;

    [RelayCommand]
    private async Task CopySystemInfoAsync()
    {
        if (_clipboard is not null) await _clipboard.SetTextAsync(About.SystemInfo);
    }

    [RelayCommand]
    private Task OpenUrlAsync(string? url) => string.IsNullOrEmpty(url) ? Task.CompletedTask : _shell.OpenUrlAsync(url);

    /// <summary>Relabels every screen in the language now in force.</summary>
    private void ApplyLanguage()
    {
        // Format choices are re-enabled against HasText, which is true when no document is open.
        Strings = Loc.Instance.Strings;
        foreach (var choice in Formats) choice.ApplyLanguage(Strings, HasText);
        Tools.ApplyLanguage(Strings);
        Updates.ApplyLanguage();
        // The recent entries show their page count in the new language.
        Recent.Clear();
        // Rebuilt from Settings.Recent, which Remember keeps in step with the list.
        foreach (var entry in Settings.Recent) Recent.Add(entry);
        // An empty name tells bindings that every property changed, so all the computed texts read
        // the new Strings.
        OnPropertyChanged(string.Empty);
    }

    /// <summary>
    /// The derived flags hang on Screen, Document or Section, so a change in any of them refreshes
    /// every binding.
    /// </summary>
    partial void OnScreenChanged(MainScreen value) => OnPropertyChanged(string.Empty);

    partial void OnDocumentChanged(PdfDocumentInfo? value) => OnPropertyChanged(string.Empty);

    partial void OnSectionChanged(MainSection value) => OnPropertyChanged(string.Empty);

    partial void OnNoticeChanged(string? value) => OnPropertyChanged(nameof(HasNotice));

    /// <summary>
    /// PasswordPrompt names the pending file, so it is raised whenever PendingPath changes.
    /// </summary>
    partial void OnPendingPathChanged(string? value) => OnPropertyChanged(nameof(PasswordPrompt));
}
