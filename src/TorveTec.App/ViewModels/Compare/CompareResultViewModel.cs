/*
 * Turns one CompareResult into the state of a two-viewer comparison screen. It wraps every change
 * in a ChangeRow, opens a preview session per document, builds one page slot per page and paints
 * each change's boxes onto those slots. The constructor runs these steps in this order because
 * highlights need the slots, and filtering and the first selection need the rows and highlights.
 * Search and filter changes rebuild the visible Rows from the full list, and a selection marks the
 * matching rows and highlights and raises JumpRequested. Pages render lazily through EnsureAsync,
 * and Dispose closes both sessions.
 */
using System.Collections.ObjectModel;
using System.IO;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using TorveTec.App.Localization;
using TorveTec.Core.Compare;
using TorveTec.Core.Compare.Models;
using TorveTec.Core.Pdf;
using TorveTec.Core.Tools.Abstractions;

namespace TorveTec.App.ViewModels.Compare;

/// <summary>
/// The result of one comparison: two page viewers, the filtered change list,
/// and the export commands, which hand the result back to
/// <see cref="ToolsViewModel"/>.
/// </summary>
public sealed partial class CompareResultViewModel : ObservableObject, IDisposable
{
    private readonly ToolsViewModel _owner;
    private readonly PdfDocumentReader _reader = new();
    /// <summary>
    /// Every row, in result order. Rows is only a filtered view of this list, so selection and
    /// language are applied here, which keeps rows that are filtered out up to date as well.
    /// </summary>
    private readonly List<ChangeRow> _all = [];
    /// <summary>
    /// Null when opening the document threw. Its slots then keep fallback sizes, and EnsureAsync
    /// renders nothing for that side.
    /// </summary>
    private PdfPreviewSession? _sessionA;
    private PdfPreviewSession? _sessionB;
    /// <summary>
    /// Set by Dispose and checked after a background render, so a preview that finishes late is not
    /// stored on the slot.
    /// </summary>
    private bool _disposed;

    public CompareResultViewModel(
        ToolsViewModel owner,
        CompareResult result,
        string? passwordA,
        string? passwordB,
        string optionsSummary)
    {
        _owner = owner;
        Result = result;
        OptionsSummary = optionsSummary;
        PasswordA = passwordA;
        PasswordB = passwordB;

        // Each row gets its language before the first filter, so the list never shows untranslated
        // rows.
        foreach (var change in result.Changes)
        {
            var row = new ChangeRow(change);
            row.ApplyLanguage(L);
            _all.Add(row);
        }

        // TryOpen turns any exception into a null session, so one unreadable document still leaves
        // the other viewer and the change list usable.
        _sessionA = TryOpen(result.DocumentA.Path, passwordA);
        _sessionB = TryOpen(result.DocumentB.Path, passwordB);

        // Slots must exist before PaintHighlights, because it finds them by page number.
        BuildSlots(SlotsA, result.DocumentA, _sessionA, CompareSide.Original);
        BuildSlots(SlotsB, result.DocumentB, _sessionB, CompareSide.New);
        PaintHighlights();
        ApplyFilter();

        if (Rows.Count > 0)
        {
            Select(Rows[0]);
        }
    }

    public CompareResult Result { get; }
    public string OptionsSummary { get; }
    public string? PasswordA { get; }
    public string? PasswordB { get; }

    public ObservableCollection<ComparePageSlot> SlotsA { get; } = [];
    public ObservableCollection<ComparePageSlot> SlotsB { get; } = [];
    public ObservableCollection<ChangeRow> Rows { get; } = [];

    public LocalizedStrings L => _owner.Strings;
    public string Title => L.ToolCompare;

    public string FileNameA => Result.DocumentA.FileName;
    public string FileNameB => Result.DocumentB.FileName;
    public bool AreIdentical => Result.AreIdentical;

    /// <summary>
    /// On a narrow pane the three regions become tabs, exactly one of which is
    /// visible. Wide panes show the two viewers and the change list side by
    /// side, so every flag is true there.
    /// </summary>
    public bool ShowsViewerA => !IsNarrow || Tab == CompareTab.Original;
    public bool ShowsViewerB => !IsNarrow || Tab == CompareTab.New;
    public bool ShowsChangeList => !IsNarrow || Tab == CompareTab.Changes;

    [ObservableProperty] private ChangeRow? selected;
    [ObservableProperty] private string search = string.Empty;
    [ObservableProperty] private ChangeKind? filter;
    /// <summary>
    /// Not used here beyond being copied into each CompareJump, where the window reads it.
    /// </summary>
    [ObservableProperty] private bool synchronised = true;
    [ObservableProperty] private double scale = 1.0;
    [ObservableProperty] private string? error;
    [ObservableProperty] private bool isNarrow;
    [ObservableProperty] private CompareTab tab = CompareTab.Changes;

    public IBrush TintA { get; } = new SolidColorBrush(Color.FromRgb(122, 90, 168));
    public IBrush TintB { get; } = new SolidColorBrush(Color.FromRgb(30, 127, 107));

    public int Total => Result.Total;
    public int Deleted => Result.Deleted;
    public int Added => Result.Added;
    public int Modified => Result.Modified;
    public int Moved => Result.Moved;

    public string ChangesCount => L.CompareChangesCount(Total);
    /// <summary>
    /// With pages 2 and 5 affected, this yields the label, a colon, then "2, 5".
    /// </summary>
    public string PagesAffected => L.ComparePagesAffected + ": " + string.Join(", ", Result.PagesAffected);
    /// <summary>
    /// Position is 1-based. With the third visible row of seven selected, IndexOf gives 2 and the
    /// text is built from (3, 7). With no selection it is built from (0, 7).
    /// </summary>
    public string Position => Selected is null ? L.CompareChangeIndex(0, Rows.Count) : L.CompareChangeIndex(Rows.IndexOf(Selected) + 1, Rows.Count);
    public bool HasRows => Rows.Count > 0;

    /// <summary>The window scrolls both viewers to a change's pages.</summary>
    public event EventHandler<CompareJump>? JumpRequested;

    [RelayCommand]
    private void SelectChange(ChangeRow? row)
    {
        if (row is not null)
        {
            Select(row);
        }
    }

    [RelayCommand]
    private void Next() => Step(1);

    [RelayCommand]
    private void Previous() => Step(-1);

    [RelayCommand]
    private void FilterBy(string? kind)
    {
        // Any other string, null included, sets Filter to null. Filter has no change hook, so
        // ApplyFilter must be called explicitly below.
        Filter = kind switch
        {
            "deleted" => ChangeKind.Deleted,
            "added" => ChangeKind.Added,
            "modified" => ChangeKind.Modified,
            "moved" => ChangeKind.Moved,
            _ => null,
        };
        ApplyFilter();
    }

    [RelayCommand]
    private Task ExportPdfAsync() => _owner.ExportComparisonAsync(this, CompareReportFormat.Pdf);

    [RelayCommand]
    private Task ExportDocxAsync() => _owner.ExportComparisonAsync(this, CompareReportFormat.Docx);

    [RelayCommand]
    private Task ExportMarkdownAsync() => _owner.ExportComparisonAsync(this, CompareReportFormat.Markdown);

    [RelayCommand]
    private void NewComparison() => _owner.StartNewComparison();

    [RelayCommand]
    private void BackToOptions() => _owner.BackToCompareOptions();

    /// <summary>
    /// The tab header for narrow panes: picks which of the three regions is shown.
    /// </summary>
    [RelayCommand]
    private void ShowTab(string? which)
    {
        Tab = which switch
        {
            "original" => CompareTab.Original,
            "new" => CompareTab.New,
            _ => CompareTab.Changes,
        };
    }

    /// <summary>
    /// Every search edit rebuilds Rows from the full list.
    /// </summary>
    partial void OnSearchChanged(string value) => ApplyFilter();
    partial void OnIsNarrowChanged(bool value) => NotifyLayout();
    partial void OnTabChanged(CompareTab value) => NotifyLayout();

    private void NotifyLayout()
    {
        OnPropertyChanged(nameof(ShowsViewerA));
        OnPropertyChanged(nameof(ShowsViewerB));
        OnPropertyChanged(nameof(ShowsChangeList));
    }

    /// <summary>
    /// Select a change, tell every page it is selected, and ask the window to
    /// bring both viewers to it. Selecting a change never exports anything.
    /// </summary>
    public void Select(ChangeRow row)
    {
        foreach (var other in _all)
        {
            // Reference equality marks exactly the row passed in, across all rows including hidden
            // ones.
            other.IsSelected = ReferenceEquals(other, row);
        }

        Selected = row;
        foreach (var slot in SlotsA.Concat(SlotsB))
        {
            foreach (var highlight in slot.Highlights)
            {
                // Highlights are matched by change number, so every box of one change, on either
                // document and any page, lights up together.
                highlight.IsSelected = highlight.ChangeNumber == row.Number;
            }
        }

        OnPropertyChanged(nameof(Position));
        // The jump carries the change's first page on each side and the Synchronised flag, and the
        // window does the scrolling.
        JumpRequested?.Invoke(this, new CompareJump(row.Change.FirstPageA, row.Change.FirstPageB, Synchronised));
    }

    private void Step(int offset)
    {
        if (Rows.Count == 0)
        {
            return;
        }

        // No selection counts as -1, so Next lands on index 0 and Previous lands on -2, which
        // wraps to the last row.
        var index = Selected is null ? -1 : Rows.IndexOf(Selected);
        index += offset;
        // Navigation wraps at both ends. With five rows, Next from index 4 gives 5, which becomes
        // 0, and Previous from 0 gives -1, which becomes 4.
        if (index < 0)
        {
            index = Rows.Count - 1;
        }
        else if (index >= Rows.Count)
        {
            index = 0;
        }

        Select(Rows[index]);
    }

    private void ApplyFilter()
    {
        // The collection is cleared and refilled rather than replaced, so views bound to Rows keep
        // the same instance.
        Rows.Clear();
        foreach (var row in _all.Where(row => row.Matches(Filter, Search)))
        {
            Rows.Add(row);
        }

        OnPropertyChanged(nameof(HasRows));
        OnPropertyChanged(nameof(Position));

        // A selection that is still visible is kept. Otherwise the first visible row is selected.
        // When nothing matches, Selected keeps pointing at the hidden row.
        if (Rows.Count > 0 && (Selected is null || !Rows.Contains(Selected)))
        {
            Select(Rows[0]);
        }
    }

    /// <summary>
    /// Render one slot's page the first time it is needed, from the session of
    /// the slot's own document. A page that will not open stays a blank slot.
    /// </summary>
    public async Task EnsureAsync(ComparePageSlot slot, CompareSide side)
    {
        // The method returns at once for a missing session, a loaded slot or a load already under
        // way, so asking twice for one slot starts only one render.
        var session = side == CompareSide.Original ? _sessionA : _sessionB;
        if (session is null || slot.IsLoaded || slot.IsLoading)
        {
            return;
        }

        slot.IsLoading = true;
        try
        {
            // Page rendering runs on the thread pool. Any failure is swallowed below, and the
            // finally block clears IsLoading, so the slot can be requested again later.
            var preview = await Task.Run(() => session.Read(slot.Number));
            if (!_disposed)
            {
                slot.Preview = preview;
            }
        }
        catch
        {
            // The slot stays blank.
        }
        finally
        {
            slot.IsLoading = false;
        }
    }

    public void Rescale(double scale)
    {
        // The new scale is stored and then pushed to every slot on both sides, so the two viewers
        // stay at the same zoom.
        Scale = scale;
        foreach (var slot in SlotsA.Concat(SlotsB))
        {
            slot.Rescale(scale);
        }
    }

    private PdfPreviewSession? TryOpen(string path, string? password)
    {
        try
        {
            return _reader.OpenPreviewSession(path, password);
        }
        catch
        {
            return null;
        }
    }

    private static void BuildSlots(
        ObservableCollection<ComparePageSlot> slots,
        ComparedDocument document,
        PdfPreviewSession? session,
        CompareSide side)
    {
        slots.Clear();
        for (var number = 1; number <= document.PageCount; number++)
        {
            var page = document.PageOf(number);
            // A page's size comes from the comparison's page data when present, then from the
            // session's size list at the zero-based index, then from the fixed fallback values.
            var width = page?.Width ?? session?.PageSizes.ElementAtOrDefault(number - 1).Width ?? 595;
            var height = page?.Height ?? session?.PageSizes.ElementAtOrDefault(number - 1).Height ?? 842;
            slots.Add(new ComparePageSlot(number, width, height));
        }
    }

    /// <summary>
    /// Draw each change's boxes on the page it is reported against.
    /// </summary>
    private void PaintHighlights()
    {
        foreach (var change in Result.Changes)
        {
            foreach (var rect in change.RectsA)
            {
                // Slot returns null for a page outside the document, so such rectangles are
                // silently dropped. A highlight on page 12 of a 10-page document is an example.
                Slot(SlotsA, rect.Page)?.Highlights.Add(new PageHighlight(change.Kind, rect.Box, change.Number));
            }

            foreach (var rect in change.RectsB)
            {
                Slot(SlotsB, rect.Page)?.Highlights.Add(new PageHighlight(change.Kind, rect.Box, change.Number));
            }
        }
    }

    /// <summary>
    /// Page numbers are 1-based: page 3 maps to slots[2], and page 0 or below maps to null.
    /// </summary>
    private static ComparePageSlot? Slot(ObservableCollection<ComparePageSlot> slots, int page)
        => page is < 1 || page > slots.Count ? null : slots[page - 1];

    /// <summary>Refit the change rows after a language change.</summary>
    public void ApplyLanguage()
    {
        foreach (var row in _all)
        {
            row.ApplyLanguage(L);
        }

        // L is read through the owner each time, so bindings must be told to re-read it along with
        // every text derived from it.
        OnPropertyChanged(nameof(L));
        OnPropertyChanged(nameof(Title));
        OnPropertyChanged(nameof(ChangesCount));
        OnPropertyChanged(nameof(PagesAffected));
        OnPropertyChanged(nameof(Position));
    }

    public void Dispose()
    {
        if (_disposed)
        {
            return;
        }

        // The flag is set before the sessions are closed, so a render still in flight drops its
        // result. Nulling the sessions makes later EnsureAsync calls return at once.
        _disposed = true;
        _sessionA?.Dispose();
        _sessionB?.Dispose();
        _sessionA = null;
        _sessionB = null;
    }
}
