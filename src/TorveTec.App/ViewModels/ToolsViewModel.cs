/*
 * Runs the PDF tools screen. It holds the open document, shows the tool cards, opens one panel per
 * tool and builds page tiles whose thumbnails load lazily. It runs the toolbox, or the
 * two-document comparison, with progress and cancellation. Panels and the compare view models
 * receive this instance and call back into it to run, report failures and throttle passwords. When
 * a picked target has no local path, output goes to a temporary file or folder, is copied to the
 * target and is then removed. The Shows* visibility flags are derived and are re-raised together
 * by Notify whenever Active, CompareSelection, Comparison, IsWorking or HasResult change.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Avalonia.Threading;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using TorveTec.App.Services;
using TorveTec.App.ViewModels.Compare;
using TorveTec.App.ViewModels.Tools;
using TorveTec.App.Controls;
using TorveTec.App.Localization;
using TorveTec.Core;
using TorveTec.Core.Compare;
using TorveTec.Core.Compare.Models;
using TorveTec.Core.Compare.Reports;
using TorveTec.Core.Pdf;
using TorveTec.Core.Services;
using TorveTec.Core.Tools;
using TorveTec.Core.Tools.Abstractions;

namespace TorveTec.App.ViewModels;

/// <summary>The Tools section.</summary>
public sealed partial class ToolsViewModel : ObservableObject
{
    /// <summary>
    /// Looked up by PdfToolKind in ExecuteAsync to pick the tool that runs.
    /// </summary>
    private readonly PdfToolbox _toolbox;
    /// <summary>
    /// Kept for FindImagesAsync, which lists images without writing output.
    /// </summary>
    private readonly ImageExtractTool _imageTool;

    /// <summary>Defaults to the real toolbox.</summary>
    public ToolsViewModel() : this(new PdfToolbox()) { }
    /// <summary>
    /// Null until Attach runs; every picker-based method returns early, or returns null, while it
    /// is unset.
    /// </summary>
    private IFileDialogs? _dialogs;
    /// <summary>
    /// Starts as a no-op service so the open and reveal commands can be called before Attach.
    /// </summary>
    private IShellService _shell = new NullShellService();
    /// <summary>
    /// Preview session of the open document. EnsureTileAsync compares this reference after its read
    /// to drop thumbnails from a replaced document, and RebuildTiles reads page sizes from it.
    /// </summary>
    private PdfPreviewSession? _session;
    private string? _sourcePath;
    private string? _password;
    /// <summary>
    /// Local path or target handle of the last written output. The open and reveal commands use it,
    /// and CanOpenResult requires it to be non-empty.
    /// </summary>
    private string? _resultTarget;

    /// <summary>
    /// Current tool panel; OnActiveChanged calls Notify, so every visibility flag follows a change
    /// here.
    /// </summary>
    [ObservableProperty]
    private ToolPanel? active;

    [ObservableProperty]
    private CompareSelectionViewModel? compareSelection;

    [ObservableProperty]
    private CompareResultViewModel? comparison;

    [ObservableProperty]
    private bool hasDocument;

    [ObservableProperty]
    private bool documentIsEncrypted;

    [ObservableProperty]
    private bool isWorking;

    [ObservableProperty]
    private double progressPercent;

    [ObservableProperty]
    private bool hasResult;

    [ObservableProperty]
    private bool canOpenResult;

    [ObservableProperty]
    private bool canRevealResult;

    [ObservableProperty]
    private string? error;

    /// <summary>
    /// Replaced by ApplyLanguage; it starts from the current localization so texts are set before
    /// the first switch.
    /// </summary>
    [ObservableProperty]
    private LocalizedStrings strings = Loc.Instance.Strings;

    /// <summary>
    /// Rounded percentage text, reset to "0 %" at the start of each run.
    /// </summary>
    [ObservableProperty]
    private string progressPercentLabel = "0 %";

    [ObservableProperty]
    private string progressTitle = string.Empty;

    [ObservableProperty]
    private string resultTitle = string.Empty;

    [ObservableProperty]
    private string resultName = string.Empty;

    [ObservableProperty]
    private string resultDetail = string.Empty;

    [ObservableProperty]
    private string resultFolder = string.Empty;

    /// <summary>
    /// Builds the eight cards in display order and wires each one to OpenToolCommand.
    /// </summary>
    public ToolsViewModel(PdfToolbox toolbox)
    {
        _toolbox = toolbox;
        // Uses the toolbox's own image tool when that entry is an ImageExtractTool; otherwise a
        // fresh one is created, so FindImagesAsync always has a tool.
        _imageTool = _toolbox[PdfToolKind.ImageExtract] as ImageExtractTool ?? new ImageExtractTool();

        Cards = new ObservableCollection<ToolCard>
        {
            new(ToolEntry.Split, "IconSplit", "TintBlue"),
            new(ToolEntry.Pages, "IconRotate", "TintGreen"),
            new(ToolEntry.Delete, "IconDeletePages", "TintRed"),
            new(ToolEntry.Watermark, "IconWatermark", "TintIndigo"),
            new(ToolEntry.Encrypt, "IconLock", "TintAmber"),
            new(ToolEntry.Decrypt, "IconUnlock", "TintPurple"),
            new(ToolEntry.Images, "IconImages", "TintTeal"),
            new(ToolEntry.Compare, "IconCompare", "TintSlate"),
        };
        // No document is loaded yet, so cards that need one start disabled; RefreshCards enables
        // them later.
        foreach (var entry in Cards)
        {
            entry.Open = OpenToolCommand;
            entry.IsEnabled = !entry.NeedsDocument;
        }
        // Sets the card texts for the current language.
        ApplyLanguage(Loc.Instance.Strings);
    }

    /// <summary>The available tools.</summary>
    public ObservableCollection<ToolCard> Cards { get; }

    /// <summary>Pages of the open document, as cards.</summary>
    public ObservableCollection<PageTile> Tiles { get; } = new();

    /// <summary>Files written by the last run.</summary>
    public ObservableCollection<ResultFile> ResultFiles { get; } = new();

    /// <summary>Total pages of the open document.</summary>
    public int DocumentPageCount { get; private set; }
    /// <summary>Path of the open document.</summary>
    public string? SourcePath => _sourcePath;

    /// <summary>Password of the open document, when it has one.</summary>
    public string? Password => _password;

    /// <summary>True while a panel with the page grid is open.</summary>
    public bool ShowsPageGrid => Active is { UsesPageGrid: true } && !IsWorking && !HasResult;

    /// <summary>True while a panel with the image grid is open.</summary>
    public bool ShowsImageGrid => Active is { UsesImageGrid: true } && !IsWorking && !HasResult;

    /// <summary>A panel with neither grid asks only for the target.</summary>
    public bool ShowsDocumentOnly => Active is { UsesPageGrid: false, UsesImageGrid: false } && !IsWorking && !HasResult;

    /// <summary>
    /// The progress or result area replaces panels and cards while a run is active or its result is
    /// shown.
    /// </summary>
    public bool ShowsResultArea => IsWorking || HasResult;
    /// <summary>
    /// Cards show only when no panel, compare selection or comparison is open and no run or result
    /// is on screen.
    /// </summary>
    public bool ShowsCards => Active is null && CompareSelection is null && Comparison is null && !IsWorking && !HasResult;
    public bool ShowsPanel => Active is not null && !IsWorking && !HasResult;
    /// <summary>True while the two documents for Compare are being chosen.</summary>
    public bool ShowsCompareSelection => CompareSelection is not null && Comparison is null && !IsWorking && !HasResult;

    /// <summary>True while a comparison is shown.</summary>
    public bool ShowsCompareResult => Comparison is not null && !IsWorking && !HasResult;

    /// <summary>Title of the open tool.</summary>
    public string OpenTitle => Active?.Title ?? Comparison?.Title ?? CompareSelection?.Title ?? string.Empty;

    /// <summary>
    /// Must be called before any run; without it the run and pick methods return without doing
    /// anything.
    /// </summary>
    public void Attach(TopLevelServices services)
    {
        _dialogs = services.Dialogs;
        _shell = services.Shell;
    }

    /// <summary>Loads a document into the section.</summary>
    public void SetDocument(string path, string? password, bool isEncrypted, int pageCount, PdfPreviewSession? session)
    {
        // The old panel gets OnClosed before the document it was working on is replaced.
        CloseActive();
        _sourcePath = path;
        _password = password;
        _session = session;
        DocumentPageCount = pageCount;
        HasDocument = true;
        DocumentIsEncrypted = isEncrypted;
        HasResult = false;
        Error = null;
        // Cleared because RebuildTiles skips when tiles exist; the next grid panel then builds
        // tiles from the new page count.
        Tiles.Clear();
        RefreshCards();
        Notify();
    }

    /// <summary>
    /// Cards that need a document follow HasDocument; the others stay enabled.
    /// </summary>
    private void RefreshCards()
    {
        foreach (var card in Cards) card.IsEnabled = !card.NeedsDocument || HasDocument;
    }

    /// <summary>Drops the selected file.</summary>
    public void Clear()
    {
        CloseActive();
        _sourcePath = null;
        _password = null;
        _session = null;
        // The previous result's target is dropped only here; SetDocument keeps it.
        _resultTarget = null;
        Tiles.Clear();
        DocumentPageCount = 0;
        HasDocument = false;
        DocumentIsEncrypted = false;
        HasResult = false;
        Error = null;
        RefreshCards();
        Notify();
    }

    /// <summary>
    /// Ignores a null card and document-bound cards while no document is loaded. Compare opens a
    /// selection instead of a panel, and every entry not matched below, Images included, gets an
    /// ImagePanel.
    /// </summary>
    [RelayCommand]
    private void OpenTool(ToolCard? card)
    {
        if (card is null || (card.NeedsDocument && !HasDocument))
        {
            return;
        }

        CloseActive();
        HasResult = false;
        Error = null;
        if (card.Entry == ToolEntry.Compare)
        {
            CompareSelection = new CompareSelectionViewModel(this);
            Notify();
            return;
        }
        Active = card.Entry switch
        {
            ToolEntry.Split => new SplitPanel(this),
            ToolEntry.Pages => new PageEditorPanel(this, deleteFocus: false),
            ToolEntry.Delete => new PageEditorPanel(this, deleteFocus: true),
            ToolEntry.Watermark => new WatermarkPanel(this),
            ToolEntry.Encrypt => new EncryptPanel(this),
            ToolEntry.Decrypt => new DecryptPanel(this),
            _ => new ImagePanel(this),
        };
        // Tiles are built before OnOpened so the panel sees them. Tiles are kept across panels for
        // one document, so order, selection and deletion marks carry over.
        RebuildTiles();
        Active.OnOpened();
        Notify();
    }

    [RelayCommand]
    private void BackToTools()
    {
        // Closes both the tool panel and any comparison, including its selection, and returns to
        // the cards.
        CloseActive();
        CloseComparison();
        HasResult = false;
        Error = null;
        Notify();
    }

    /// <summary>
    /// Does nothing while no run holds a cancellation source.
    /// </summary>
    [RelayCommand]
    private void CancelWork() => _cancellation?.Cancel();

    private CancellationTokenSource? _cancellation;

    /// <summary>Opens a link in the browser.</summary>
    [RelayCommand]
    private async Task OpenUrlAsync(string? url)
    {
        if (!string.IsNullOrEmpty(url)) await _shell.OpenUrlAsync(url);
    }

    [RelayCommand]
    private async Task OpenResultFileAsync()
    {
        if (!string.IsNullOrEmpty(_resultTarget)) await _shell.OpenFileAsync(_resultTarget);
    }

    [RelayCommand]
    private async Task OpenResultFolderAsync()
    {
        if (!string.IsNullOrEmpty(_resultTarget)) await _shell.RevealInFolderAsync(_resultTarget);
    }

    [RelayCommand]
    private void SelectAll()
    {
        foreach (var tile in Tiles) tile.IsSelected = true;
        Active?.OnTilesChanged();
    }

    [RelayCommand]
    private void SelectNone()
    {
        foreach (var tile in Tiles) tile.IsSelected = false;
        Active?.OnTilesChanged();
    }

    /// <summary>Loads a page's thumbnail when it is built.</summary>
    public async Task EnsureTileAsync(PageTile tile)
    {
        // The session is captured so that the check after the await compares against the session
        // current when the read began.
        var session = _session;
        // Skips tiles already loaded or loading, so a tile realized several times is read only
        // once.
        if (session is null || tile.IsLoaded || tile.IsLoading)
        {
            return;
        }

        tile.IsLoading = true;
        try
        {
            // Page rendering runs on the thread pool to keep the UI responsive.
            var preview = await Task.Run(() => session.Read(tile.SourcePage));
            // A document swapped during the read leaves the tile untouched.
            if (ReferenceEquals(session, _session))
            {
                tile.Preview = preview;
            }
        }
        catch (Exception)
        {
            // The tile keeps its number when the page cannot be drawn.
        }
        finally
        {
            // The loading flag is cleared even when rendering throws.
            tile.IsLoading = false;
        }
    }

    /// <summary>
    /// Moves by a relative offset: with 5 tiles, the tile at index 4 with offset +1 gets target 5
    /// and nothing moves. Moves past either end are ignored.
    /// </summary>
    public void MoveTile(PageTile tile, int offset)
    {
        var index = Tiles.IndexOf(tile);
        var target = index + offset;
        if (index < 0 || target < 0 || target >= Tiles.Count)
        {
            return;
        }

        Tiles.Move(index, target);
        Renumber();
        Active?.OnTilesChanged();
    }

    /// <summary>Places a card where a drag ended.</summary>
    public void MoveTileTo(PageTile tile, int position)
    {
        var index = Tiles.IndexOf(tile);
        // A drop past the end lands on the last slot; with 5 tiles, position 9 becomes 4.
        var target = Math.Clamp(position, 0, Tiles.Count - 1);
        if (index < 0 || index == target)
        {
            return;
        }

        Tiles.Move(index, target);
        Renumber();
        Active?.OnTilesChanged();
    }

    /// <summary>
    /// Position counts only kept tiles. A tile marked for deletion repeats the number of the kept
    /// tile before it: A, B marked, C gives 1, 1, 2, and a marked first tile gets 0.
    /// </summary>
    public void Renumber()
    {
        var count = 0;
        foreach (var tile in Tiles)
        {
            if (!tile.IsMarkedForDeletion)
            {
                count += 1;
            }
            tile.Position = count;
        }
    }

    /// <summary>Tiles checked for split, delete and extract, by card order.</summary>
    public IReadOnlyList<PageTile> SelectedTiles
    {
        // Returns a fresh snapshot in current card order, not source page order.
        get
        {
            var list = new List<PageTile>();
            list.AddRange(Tiles.Where(tile => tile.IsSelected));
            return list.AsReadOnly();
        }
    }

    /// <summary>
    /// Builds tiles only if none exist yet, then refreshes the flags.
    /// </summary>
    public void RefreshLayout()
    {
        RebuildTiles();
        Notify();
    }

    /// <summary>
    /// Asks for a save target, runs the tool into it and shows the result. When the target has no
    /// local path, the tool writes a temporary file that is streamed to the target and then
    /// deleted.
    /// </summary>
    public async Task RunIntoFileAsync(PdfToolKind kind, Func<string, ToolRequest> build)
    {
        // A run that ends at a cancelled dialog must not report the previous run's failure.
        LastFailure = null;
        // Without dialogs or an open document the call returns silently.
        if (_dialogs is null || _sourcePath is null)
        {
            return;
        }

        // The suggested name is used both in the dialog and as the temporary file name.
        var suggested = PdfToolbox.SuggestName(_sourcePath, kind);
        var target = await _dialogs.PickSaveTargetAsync(suggested, ".pdf", "application/pdf");
        if (target is null)
        {
            return;
        }

        var isLocal = !string.IsNullOrEmpty(target.LocalPath);
        var path = isLocal ? target.LocalPath! : TemporaryFile(suggested);
        try
        {
            // build receives the path the tool must write to, local or temporary.
            var result = await ExecuteAsync(kind, build(path));
            if (!isLocal)
            {
                // Copies the temporary output into the target's stream, then removes the temporary
                // copy.
                await using (var source = File.OpenRead(path))
                await using (var destination = await target.OpenWriteAsync())
                {
                    await source.CopyToAsync(destination);
                }
                TryDelete(path);
            }
            _resultTarget = isLocal ? path : target.Handle;
            ListResult(result, isLocal);
            // The detail joins page count and size, for example "12 pages · 1.4 MB" in the current
            // language.
            ShowResult(Strings.Done, isLocal ? System.IO.Path.GetFileName(path) : target.DisplayName,
                Strings.PagesCount(result.ItemCount) + " · " + OutputPath.HumanSize(result.SizeBytes),
                isLocal ? Shorten(Path.GetDirectoryName(path) ?? string.Empty) : Strings.MobileDestination, isLocal);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            // Only the temporary copy is removed on failure. A cancelled run goes back to the
            // panel, which expects it. A local target keeps whatever the
            // tool wrote.
            if (!isLocal)
            {
                TryDelete(path);
            }
            Fail(ex);
        }
    }

    /// <summary>
    /// Asks for a folder, runs a multi-output tool into it and lists the outputs. The subfolder
    /// applies only to a local folder; otherwise outputs go to the shared temporary folder.
    /// </summary>
    public async Task RunIntoFolderAsync(PdfToolKind kind, Func<string, ToolRequest> build, string? subfolder = null)
    {
        if (_dialogs is null || _sourcePath is null)
        {
            return;
        }

        var folder = await _dialogs.PickSaveFolderAsync();
        if (folder is null)
        {
            return;
        }

        var isLocal = !string.IsNullOrEmpty(folder.LocalPath);
        // UniqueFolder keeps earlier runs intact by choosing a name such as "Split (2)" when
        // "Split" exists.
        var directory = isLocal ? (string.IsNullOrEmpty(subfolder) ? folder.LocalPath!
            : UniqueFolder(folder.LocalPath!, subfolder!)) : TemporaryFolder();
        try
        {
            var result = await ExecuteAsync(kind, build(directory));
            if (!isLocal)
            {
                // Each output is copied by file name into the picked folder.
                foreach (var file in result.Outputs)
                {
                    await using var source = File.OpenRead(file);
                    await using var destination = await folder.CreateFileAsync(Path.GetFileName(file));
                    await source.CopyToAsync(destination);
                }
                // Removes the whole shared temporary folder, recursively.
                TryDeleteFolder(directory);
            }
            // Only a local run records a target; with null, CanOpenResult turns false.
            _resultTarget = isLocal ? result.Outputs.FirstOrDefault() : null;
            ListResult(result, isLocal);
            // Image extraction reports its item count, and other tools report the number of files
            // written.
            ShowResult(kind == PdfToolKind.ImageExtract ? Strings.ImagesSaved(result.ItemCount) : Strings.FilesSaved(result.Outputs.Count),
                isLocal ? System.IO.Path.GetFileName(directory.TrimEnd(Path.DirectorySeparatorChar)) : folder.DisplayName,
                OutputPath.HumanSize(result.SizeBytes),
                isLocal ? Shorten(directory) : folder.DisplayName, isLocal);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            if (!isLocal)
            {
                TryDeleteFolder(directory);
            }
            Fail(ex);
        }
    }

    /// <summary>Runs the toolbox with progress and cancellation.</summary>
    public async Task<ToolResult> ExecuteAsync(PdfToolKind kind, ToolRequest request)
    {
        // Disposes any earlier source so CancelWork always acts on this run.
        _cancellation?.Dispose();
        _cancellation = new CancellationTokenSource();
        IsWorking = true;
        HasResult = false;
        Error = null;
        LastFailure = null;
        ProgressPercent = 0;
        ProgressPercentLabel = "0 %";
        ProgressTitle = Strings.Working;
        Notify();

        // Fractions from 0 to 1 become percentages: 0.374 gives 37.4 and the label "37 %". Values
        // outside the range are clamped.
        var progress = new Progress<double>(value =>
        {
            ProgressPercent = Math.Clamp(value * 100, 0, 100);
            ProgressPercentLabel = $"{Math.Round(ProgressPercent)} %";
        });
        try
        {
            // Exceptions, cancellation included, reach the caller; the finally block still clears
            // the working state.
            return await _toolbox[kind].ExecuteAsync(request, progress, _cancellation.Token);
        }
        finally
        {
            IsWorking = false;
            _cancellation?.Dispose();
            _cancellation = null;
            Notify();
        }
    }

    /// <summary>Opens the shared PDF picker, for Compare's slots.</summary>
    public async Task<string?> PickPdfAsync() => _dialogs is null ? null : await _dialogs.PickPdfAsync();

    /// <summary>Compares the two documents chosen for Compare.</summary>
    public async Task RunComparisonAsync(CompareSelectionViewModel selection)
    {
        // Validates the two slots, runs the comparison with staged progress and replaces any shown
        // comparison with the new result. Errors go to the selection because no panel is open.
        if (!selection.CanCompare)
        {
            selection.Error = Strings.CompareNeedsTwo;
            return;
        }

        var pathA = selection.SlotA.Path!;
        var pathB = selection.SlotB.Path!;
        // Both paths are resolved to full paths and compared as the platform names files, so two
        // spellings of one file count as the same.
        if (OutputPath.IsSamePath(pathA, pathB))
        {
            selection.Error = Strings.CompareSameFile;
            return;
        }

        selection.Error = null;
        _cancellation?.Dispose();
        _cancellation = new CancellationTokenSource();

        IsWorking = true;
        HasResult = false;
        Error = null;
        LastFailure = null;
        ProgressPercent = 0;
        ProgressPercentLabel = "0 %";
        ProgressTitle = Strings.CompareStageReadingA;
        Notify();

        // The stages map onto one bar: reading A covers 0–30, reading B 30–60, comparing 60–95,
        // and anything else shows 100. Comparing at 0.5 gives 77.5, shown as "78 %".
        var progress = new Progress<CompareProgress>(value =>
        {
            ProgressTitle = value.Stage switch
            {
                CompareStage.ReadingA => Strings.CompareStageReadingA,
                CompareStage.ReadingB => Strings.CompareStageReadingB,
                CompareStage.Comparing => Strings.CompareStageComparing,
                _ => Strings.CompareStagePreparing,
            };
            var percent = value.Stage switch
            {
                CompareStage.ReadingA => value.Fraction * 30,
                CompareStage.ReadingB => 30 + value.Fraction * 30,
                CompareStage.Comparing => 60 + value.Fraction * 35,
                _ => 100,
            };
            ProgressPercent = Math.Clamp(percent, 0, 100);
            ProgressPercentLabel = $"{Math.Round(ProgressPercent)} %";
        });

        try
        {
            var request = new CompareRequest
            {
                SourcePath = pathA,
                Password = selection.SlotA.PasswordOrNull,
                SecondPath = pathB,
                SecondPassword = selection.SlotB.PasswordOrNull,
                OutputPath = string.Empty,
                Options = selection.Options,
            };
            var result = await ComparePdfTool.CompareAsync(request, progress, _cancellation.Token);
            // Disposes the previous comparison but keeps the selection, so the user can go back to
            // it.
            CloseComparison(keepSelection: true);
            Comparison = new CompareResultViewModel(this, result, selection.SlotA.PasswordOrNull, selection.SlotB.PasswordOrNull, selection.Describe());
        }
        catch (OperationCanceledException)
        {
            // Cancelled by the user.
        }
        catch (Exception ex)
        {
            Fail(ex);
            // Fail only writes to an active panel, so the message is copied onto the selection
            // here.
            selection.Error = Error;
        }
        finally
        {
            IsWorking = false;
            _cancellation?.Dispose();
            _cancellation = null;
            Notify();
        }
    }

    /// <summary>Saves the comparison report as PDF, Word or Markdown.</summary>
    public async Task ExportComparisonAsync(CompareResultViewModel comparison, CompareReportFormat format)
    {
        // Writes the report to the picked target in the chosen format, using a temporary file when
        // the target has no local path, as RunIntoFileAsync does.
        if (_dialogs is null)
        {
            return;
        }
        // Docx and Markdown get their own extension and media type; any other format is saved as
        // PDF.
        var (extension, media) = format switch
        {
            CompareReportFormat.Docx => (".docx", "application/vnd.openxmlformats-officedocument.wordprocessingml.document"),
            CompareReportFormat.Markdown => (".md", "text/markdown"),
            _ => (".pdf", "application/pdf"),
        };
        var suggested = ReportName(comparison, extension);
        var target = await _dialogs.PickSaveTargetAsync(suggested, extension, media);
        if (target is null)
        {
            return;
        }

        var isLocal = !string.IsNullOrEmpty(target.LocalPath);
        var path = isLocal ? target.LocalPath! : TemporaryFile(suggested);
        try
        {
            // The report texts follow the current UI language.
            var report = new CompareReportInfo
            {
                Result = comparison.Result,
                GeneratedAt = DateTime.Now,
                OptionsSummary = comparison.OptionsSummary,
                Texts = Loc.Instance.IsSpanish ? CompareReportTexts.Default : CompareReportTexts.English,
                ProductName = Strings.AppName,
            };
            // Report writers run off the UI thread.
            await Task.Run(() =>
            {
                switch (format)
                {
                    case CompareReportFormat.Docx:
                        CompareReportDocxWriter.Write(report, path);
                        break;
                    case CompareReportFormat.Markdown:
                        CompareReportMarkdownWriter.Write(report, path);
                        break;
                    default:
                        CompareReportPdfWriter.Write(report, path, comparison.PasswordB);
                        break;
                }
            });

            if (!isLocal)
            {
                await using (var source = File.OpenRead(path))
                await using (var destination = await target.OpenWriteAsync())
                {
                    await source.CopyToAsync(destination);
                }
                TryDelete(path);
            }

            _resultTarget = isLocal ? path : target.Handle;
            ResultFiles.Clear();
            ResultFiles.Add(new ResultFile(isLocal ? Path.GetFileName(path) : target.DisplayName,
                isLocal && File.Exists(path) ? OutputPath.HumanSize(new FileInfo(path).Length) : string.Empty));
            ShowResult(Strings.Done,
                isLocal ? Path.GetFileName(path) : target.DisplayName,
                Strings.CompareChangesCount(comparison.Total),
                isLocal ? Shorten(Path.GetDirectoryName(path) ?? string.Empty) : Strings.MobileDestination,
                isLocal);
        }
        catch (Exception ex)
        {
            if (!isLocal)
            {
                TryDelete(path);
            }
            Fail(ex);
            // Like the selection, the comparison view carries its own copy of the error.
            comparison.Error = Error;
        }
    }

    /// <summary>
    /// Each file name loses its extension and invalid file-name characters and is cut to 40
    /// characters, so the suggested name stays bounded.
    /// </summary>
    private static string ReportName(CompareResultViewModel comparison, string extension)
    {
        static string Clean(string fileName)
        {
            var stem = Path.GetFileNameWithoutExtension(fileName);
            var kept = new string(stem.Where(c => !Path.GetInvalidFileNameChars().Contains(c)).ToArray());
            return kept.Length > 40 ? kept[..40] : kept;
        }
        return $"comparacion_{Clean(comparison.FileNameA)}_vs_{Clean(comparison.FileNameB)}{extension}";
    }

    /// <summary>
    /// The comparison is disposed before it is dropped. keepSelection lets callers return to the
    /// chosen documents.
    /// </summary>
    private void CloseComparison(bool keepSelection = false)
    {
        Comparison?.Dispose();
        Comparison = null;
        if (!keepSelection)
        {
            CompareSelection = null;
        }
    }

    /// <summary>Starts a new comparison from an empty choice.</summary>
    public void StartNewComparison()
    {
        // Discards both the comparison and the old selection before starting an empty one.
        CloseComparison();
        CompareSelection = new CompareSelectionViewModel(this);
        HasResult = false;
        Error = null;
        Notify();
    }

    /// <summary>Back to the document choice, with its paths kept.</summary>
    public void BackToCompareOptions()
    {
        CloseComparison(keepSelection: true);
        HasResult = false;
        Notify();
    }

    /// <summary>Draws the watermark on the page cards it applies to.</summary>
    public void ShowWatermarkPreview(WatermarkPreview? preview, IReadOnlySet<int>? pages)
    {
        foreach (var tile in Tiles)
        {
            // Matching uses SourcePage, so reordered cards still show the watermark on the right
            // pages.
            var applies = pages is null || pages.Contains(tile.SourcePage);
            tile.Watermark = applies ? preview : null;
            tile.IsExcluded = preview is not null && !applies;
        }
    }

    /// <summary>Asks for an image to use as watermark.</summary>
    public async Task<WatermarkArtwork?> PickWatermarkImageAsync()
    {
        // Returns null when dialogs are missing or the pick is cancelled, and throws
        // InvalidDataException when the file cannot be read as an image.
        if (_dialogs is null)
        {
            return null;
        }

        var picked = await _dialogs.PickImageAsync();
        if (picked is null)
        {
            return null;
        }

        return await WatermarkImageReader.ReadAsync(picked.OpenReadAsync, picked.Name)
            ?? throw new InvalidDataException("No se puede leer «" + picked.Name + "» como imagen.");
    }

    /// <summary>Lists the images of a document for the image grid.</summary>
    public Task<IReadOnlyList<FoundImage>> FindImagesAsync(ImageExtractRequest request, CancellationToken cancellationToken)
        => _imageTool.FindAsync(request, null, cancellationToken);

    /// <summary>The exception behind the last error.</summary>
    public Exception? LastFailure { get; private set; }

    /// <summary>
    /// After 5 refused passwords, input is blocked for a 15-second countdown.
    /// </summary>
    private const int MaxPasswordAttempts = 5;
    private const int PasswordCooldownSeconds = 15;
    private DispatcherTimer? _passwordCountdown;
    private int _passwordAttempts;

    /// <summary>
    /// Seconds left in the wait; each change re-raises PasswordThrottled and updates the panel.
    /// </summary>
    [ObservableProperty]
    private int passwordCooldown;

    /// <summary>True while passwords are refused.</summary>
    public bool PasswordThrottled => PasswordCooldown > 0;

    /// <summary>Attempts left before the wait.</summary>
    public int PasswordAttemptsLeft => MaxPasswordAttempts - _passwordAttempts;

    /// <summary>True once a password has been refused.</summary>
    public bool PasswordAttemptsUsed => _passwordAttempts > 0;

    /// <summary>After a success.</summary>
    public void ResetPasswordAttempts()
    {
        _passwordAttempts = 0;
        StopCountdown();
        PasswordCooldown = 0;
    }

    /// <summary>True once the wait starts.</summary>
    public bool RegisterPasswordFailure()
    {
        _passwordAttempts += 1;
        if (_passwordAttempts < MaxPasswordAttempts)
        {
            return false;
        }

        _passwordAttempts = 0;
        PasswordCooldown = PasswordCooldownSeconds;
        _passwordCountdown ??= new DispatcherTimer(TimeSpan.FromSeconds(1), DispatcherPriority.Normal,
            (_, _) => TickPasswordCooldown());
        _passwordCountdown.Start();
        return true;
    }

    /// <summary>
    /// Runs once per second on the UI dispatcher; 15 ticks bring the cooldown to 0 and stop the
    /// timer.
    /// </summary>
    private void TickPasswordCooldown()
    {
        PasswordCooldown -= 1;
        if (PasswordCooldown <= 0)
        {
            PasswordCooldown = 0;
            StopCountdown();
        }
    }

    private void StopCountdown() => _passwordCountdown?.Stop();

    /// <summary>Shows a failure, keeping the document open.</summary>
    public void Fail(Exception exception)
    {
        LastFailure = exception;
        Error = exception switch
        {
            PdfPasswordRequiredException => Strings.ProtectedTitle,
            PdfIncorrectPasswordException => Strings.WrongPassword,
            PdfNoImagesException => Strings.NoImagesFound,
            PdfOutputIsSourceException => Strings.OutputIsSourceBody,
            PdfNoTextException => Strings.NoTextBody,
            PdfConversionException { Problem: PdfProblem.WriteFailed } => Strings.WriteFailedBody,
            PdfConversionException => Strings.DamagedBody,
            ArgumentException argument => argument.Message,
            IOException or UnauthorizedAccessException => Strings.WriteFailedBody,
            _ => Strings.DamagedBody,
        };
        // Only an open panel receives the error; compare callers copy it themselves.
        if (Active is not null)
        {
            Active.Error = Error;
        }
    }

    /// <summary>
    /// Pushes the new strings to the cards and to whichever panel or compare view is open.
    /// </summary>
    public void ApplyLanguage(LocalizedStrings strings)
    {
        Strings = strings;
        foreach (var entry in Cards)
        {
            entry.ApplyLanguage(strings);
        }
        Active?.ApplyLanguage();
        CompareSelection?.ApplyLanguage();
        Comparison?.ApplyLanguage();
    }

    /// <summary>
    /// Lists at most 50 outputs. Sizes are read only for local files, since temporary copies are
    /// already deleted by then.
    /// </summary>
    private void ListResult(ToolResult result, bool isLocal)
    {
        ResultFiles.Clear();
        foreach (var file in result.Outputs.Take(50))
        {
            var size = string.Empty;
            if (isLocal && File.Exists(file))
            {
                size = OutputPath.HumanSize(new FileInfo(file).Length);
            }
            ResultFiles.Add(new ResultFile(Path.GetFileName(file), size));
        }
    }

    private void ShowResult(string title, string name, string detail, string folder, bool isLocal)
    {
        ResultTitle = title;
        ResultName = name;
        ResultDetail = detail;
        ResultFolder = folder;
        // Open needs a local target; reveal also needs the shell to support it.
        CanOpenResult = isLocal && !string.IsNullOrEmpty(_resultTarget);
        CanRevealResult = CanOpenResult && _shell.CanRevealInFolder;
        HasResult = true;
        Error = null;
        Notify();
    }

    /// <summary>Builds the page cards of the open document.</summary>
    private void RebuildTiles()
    {
        // Tiles are built only for panels with a page grid and a document that has pages; existing
        // tiles are kept.
        if (Active is not { UsesPageGrid: true } || DocumentPageCount == 0)
        {
            return;
        }
        if (Tiles.Count > 0)
        {
            return;
        }

        for (var page = 1; page <= DocumentPageCount; page++)
        {
            // Page sizes come from the session when it has one for this page; otherwise a fixed
            // fallback size is used.
            var size = _session is not null && page <= _session.PageSizes.Count ? _session.PageSizes[page - 1] : new PageSize(595, 842);
            Tiles.Add(new PageTile(page, size.Width, size.Height));
        }
        Renumber();
    }

    private void CloseActive()
    {
        Active?.OnClosed();
        Active = null;
    }

    /// <summary>
    /// The Shows* flags and OpenTitle are computed, not generated, so every change they depend on
    /// must raise them here.
    /// </summary>
    private void Notify()
    {
        OnPropertyChanged(nameof(ShowsCards));
        OnPropertyChanged(nameof(ShowsCompareSelection));
        OnPropertyChanged(nameof(ShowsCompareResult));
        OnPropertyChanged(nameof(OpenTitle));
        OnPropertyChanged(nameof(ShowsPanel));
        OnPropertyChanged(nameof(ShowsPageGrid));
        OnPropertyChanged(nameof(ShowsImageGrid));
        OnPropertyChanged(nameof(ShowsDocumentOnly));
        OnPropertyChanged(nameof(ShowsResultArea));
        OnPropertyChanged(nameof(DocumentPageCount));
    }

    partial void OnActiveChanged(ToolPanel? value) => Notify();

    partial void OnCompareSelectionChanged(CompareSelectionViewModel? value) => Notify();

    partial void OnComparisonChanged(CompareResultViewModel? value) => Notify();

    partial void OnIsWorkingChanged(bool value) => Notify();

    partial void OnHasResultChanged(bool value) => Notify();

    /// <summary>
    /// Fires on every countdown tick, so the open panel updates its wait text and rechecks its
    /// input each second.
    /// </summary>
    partial void OnPasswordCooldownChanged(int value)
    {
        OnPropertyChanged(nameof(PasswordThrottled));
        Active?.OnThrottleTick();
        Active?.Revalidate();
    }

    // ------------------------------------------------------------------
    // Where outputs go
    // ------------------------------------------------------------------

    private static string TemporaryFolder()
    {
        // One fixed temporary folder serves every run; CreateDirectory does nothing when it
        // already exists.
        var folder = Path.Combine(Path.GetTempPath(), "TorveTec", "herramientas");
        Directory.CreateDirectory(folder);
        return folder;
    }

    /// <summary>
    /// Uses the suggested name directly, so two runs with the same name share one temporary path.
    /// </summary>
    private static string TemporaryFile(string name) => Path.Combine(TemporaryFolder(), name);

    /// <summary>
    /// Tries "name", then "name (2)" up to "name (999)", returning the first that does not exist.
    /// </summary>
    private static string UniqueFolder(string parent, string name)
    {
        var candidate = Path.Combine(parent, name);
        for (var index = 2; Directory.Exists(candidate) && index < 1000; index++)
        {
            candidate = Path.Combine(parent, $"{name} ({index})");
        }
        return candidate;
    }

    /// <summary>
    /// Only IOException is swallowed; a missing file is skipped before the delete.
    /// </summary>
    private static void TryDelete(string path)
    {
        try
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
        catch (IOException) { }
    }

    private static void TryDeleteFolder(string path)
    {
        try
        {
            if (Directory.Exists(path))
            {
                Directory.Delete(path, recursive: true);
            }
        }
        catch (IOException) { }
    }

    /// <summary>
    /// Paths of 44 characters or fewer are kept whole. Longer ones keep only the parent and the
    /// name: "/data/shared/archive/projects/quarterly/reports/out" becomes "…/reports/out".
    /// </summary>
    private static string Shorten(string path)
    {
        if (string.IsNullOrEmpty(path) || path.Length <= 44)
        {
            return path;
        }
        var name = Path.GetFileName(path);
        var parent = Path.GetFileName(Path.GetDirectoryName(path) ?? string.Empty);
        return string.IsNullOrEmpty(parent) ? "…" + name : Path.Combine("…", parent, name);
    }
}
