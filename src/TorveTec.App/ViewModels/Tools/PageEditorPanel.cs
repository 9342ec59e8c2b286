using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using TorveTec.Core.Services;
using TorveTec.Core.Tools;
using TorveTec.Core.Tools.Abstractions;

namespace TorveTec.App.ViewModels.Tools;

/// <summary>
/// The richest panel: select, reorder, rotate and delete pages. Backs both the
/// page editor and the dedicated delete tool; they share the tile sheet.
///
/// The page list is the whole interface, and every edit can be undone back to the
/// file as it was opened.
/// </summary>
public sealed partial class PageEditorPanel : ToolPanel
{
    private bool _syncing;

    [ObservableProperty]
    private string? notice;

    [ObservableProperty]
    private string deleteList = string.Empty;

    /// <param name="deleteFocus">True for the dedicated remove-pages tool.</param>
    public PageEditorPanel(ToolsViewModel owner, bool deleteFocus) : base(owner) => DeleteFocus = deleteFocus;

    public override PdfToolKind Kind => PdfToolKind.PageEditor;

    public override string Title => DeleteFocus ? L.ToolDelete : L.ToolPages;

    public override string Hint => DeleteFocus ? L.ToolDeleteHint : L.ToolPagesHint;

    public override string ActionLabel => L.SaveCopy;

    public override bool UsesPageGrid => true;

    public override bool AllowsReorder => true;

    public override bool AllowsDeletion => true;

    /// <summary>True when this is the delete tool; picks its title and hint.</summary>
    public bool DeleteFocus { get; }

    public int KeptCount => Owner.Tiles.Count(tile => !tile.IsMarkedForDeletion);

    public int MarkedCount => Owner.Tiles.Count(tile => tile.IsMarkedForDeletion);

    public string MarkedLabel => MarkedCount == 0 ? L.DeletePagesHint : L.MarkedCount(MarkedCount);

    public override string Summary => L.PagesLeft(KeptCount, Owner.Tiles.Count);

    /// <summary>Deleting everything would leave an unopenable file, so it has to stop.</summary>
    public override bool CanRun => KeptCount > 0;

    /// <summary>
    /// The tiles the rotate buttons act on: the selection, or the whole sheet when
    /// nothing is selected, which is almost always what someone who reached for the
    /// button meant.
    /// </summary>
    private IReadOnlyList<PageTile> Target => Owner.SelectedTiles.Count > 0 ? Owner.SelectedTiles : Owner.Tiles;

    [RelayCommand]
    private void RotateLeft() => Rotate(-90);

    [RelayCommand]
    private void RotateRight() => Rotate(90);

    [RelayCommand] private void Mark() => SetMark(true);

    [RelayCommand] private void Unmark() => SetMark(false);

    /// <summary>
    /// One pill for marking or unmarking, whichever the selection calls for. The
    /// separate Mark and Unmark buttons at the top still exist for anyone who wants
    /// the explicit words rather than the inference.
    /// </summary>
    [RelayCommand]
    private void ToggleDeletion()
    {
        var selection = Owner.SelectedTiles;
        if (selection.Count == 0) { Fail(L.SelectPagesFirst); return; }

        // Marks the whole selection if any selected tile is still unmarked; unmarks only when
        // every selected tile is already marked.
        SetMark(selection.Any(tile => !tile.IsMarkedForDeletion));
    }

    [RelayCommand] private void SelectAll() { Owner.SelectAllCommand.Execute(null); Refresh(); }

    [RelayCommand] private void SelectNone() { Owner.SelectNoneCommand.Execute(null); Refresh(); }

    // ---- Reordering, as two directional steps a person can take -----------

    /// <summary>
    /// One step earlier for every selected page. Walking them front to back keeps their
    /// relative order intact: a page blocked by the first place, or by a selected page that is
    /// itself blocked, stays where it is.
    /// </summary>
    [RelayCommand]
    private void MoveBefore()
    {
        foreach (PageTile tile in Owner.SelectedTiles)
        {
            var index = Owner.Tiles.IndexOf(tile);
            if (index > 0 && !Owner.Tiles[index - 1].IsSelected) Owner.MoveTile(tile, -1);
        }
    }

    /// <summary>
    /// One step later for every selected page. Walking them back to front is what keeps
    /// a run of pages together when it slides down, so that selecting five pages and
    /// moving them keeps those five together rather than smearing them out.
    /// </summary>
    [RelayCommand]
    private void MoveAfter()
    {
        foreach (PageTile tile in Owner.SelectedTiles.Reverse())
        {
            var index = Owner.Tiles.IndexOf(tile);
            if (index < Owner.Tiles.Count - 1 && !Owner.Tiles[index + 1].IsSelected) Owner.MoveTile(tile, 1);
        }
    }

    /// <summary>
    /// Back to the file as it was opened: pages in their original order, nothing
    /// marked, nothing turned. The safe way to abandon the edits without losing the
    /// file.
    ///
    /// By the page's own number rather than by where it happens to sit now, because a
    /// page that has been dragged to the end of the sheet is no less the p4 that
    /// started on it.
    /// </summary>
    [RelayCommand]
    private void Reset()
    {
        // A snapshot in original-page order, because Owner.Tiles is reordered inside the loop.
        List<PageTile> original = Owner.Tiles.OrderBy(tile => tile.SourcePage).ToList();

        for (var index = 0; index < original.Count; index++)
        {
            PageTile tile = original[index];

            tile.Rotation = 0;
            tile.IsMarkedForDeletion = false;
            tile.IsSelected = false;

            // Every position before index already holds its final tile, so the tile is found at
            // index or later and moves up into place.
            int current = Owner.Tiles.IndexOf(tile);
            if (current != index) Owner.Tiles.Move(current, index);
        }

        Owner.Renumber();
        Error = null;
        Notice = null;
        // Empties the delete field to match the now unmarked sheet.
        WriteList();
        Refresh();
    }

    [RelayCommand]
    private async Task DetectBlankAsync()
    {
        if (Owner.SourcePath is null) return;

        try
        {
            IReadOnlyList<int> blank = await BlankPageFinder.FindAsync(
                Owner.SourcePath, Owner.Password);

            // Blank pages are selected, not marked, and the previous selection is replaced;
            // matching is by SourcePage, so reordering does not matter.
            foreach (PageTile tile in Owner.Tiles)
                tile.IsSelected = blank.Contains(tile.SourcePage);

            // Finding no blank pages is shown as an error and clears any notice.
            Error = blank.Count == 0 ? L.NoBlankPages : null;
            Notice = blank.Count == 0 ? null : L.BlankPagesFound(blank.Count);
            Refresh();
        }
        catch (Exception ex)
        {
            Owner.Fail(ex);
        }
    }

    public override void OnTilesChanged() => Refresh();

    /// <summary>The page cards are built just before this, so the counts and Save are read again.</summary>
    public override void OnOpened() => Refresh();

    /// <summary>The marked-pages label is localized, so it has to follow a language switch.</summary>
    public override void ApplyLanguage()
    {
        base.ApplyLanguage();
        OnPropertyChanged(nameof(MarkedLabel));
    }

    /// <summary>
    /// Builds the page list from exactly what the sheet shows, in its current order,
    /// leaving out the pages marked for deletion.
    /// </summary>
    protected override Task ExecuteAsync()
    {
        // Checked again here so a save never builds a request with no pages.
        if (KeptCount == 0)
        {
            Fail(L.CannotDeleteEverything);
            return Task.CompletedTask;
        }

        return Owner.RunIntoFileAsync(Kind, path => new PageEditRequest
        {
            SourcePath = Owner.SourcePath!,
            Password = Owner.Password,
            OutputPath = path,
            Pages =
            [
                .. Owner.Tiles
                    .Where(tile => !tile.IsMarkedForDeletion)
                    .Select(tile => new PageEdit(tile.SourcePage, tile.Rotation))
            ]
        });
    }

    /// <summary>Marks the pages typed into the field, unless the entry is unreadable or would remove every page.</summary>
    partial void OnDeleteListChanged(string value)
    {
        // Set only while WriteList fills the field from the marks; only typed edits go on to parse
        // and mark.
        if (_syncing) return;

        Notice = null;

        if (string.IsNullOrWhiteSpace(value))
        {
            // An empty or blank field clears every mark.
            ApplyMarks(Array.Empty<int>());
            Error = null;
            return;
        }

        if (!PageRangeParser.TryParse(value, Owner.Tiles.Count, out IReadOnlyList<int> pages, out _))
        {
            Error = L.DeleteListInvalid(Owner.Tiles.Count);
            // Unreadable input leaves the existing marks untouched; only the error changes.
            return;
        }

        // With N tiles, a list of N pages would mark every one, so it is refused and the current
        // marks stay as they are.
        if (pages.Count >= Owner.Tiles.Count)
        {
            Error = L.CannotDeleteEverything;
            return;
        }

        ApplyMarks(pages);
        Error = null;
    }

    private void ApplyMarks(IReadOnlyList<int> pages)
    {
        HashSet<int> marked = pages.ToHashSet();
        // The typed numbers are matched against each tile's SourcePage, so they mean original page
        // numbers whatever the current order.
        foreach (PageTile tile in Owner.Tiles) tile.IsMarkedForDeletion = marked.Contains(tile.SourcePage);
        Owner.Renumber();
        Refresh();
    }

    /// <summary>Writes the marked pages back into the field, with the same numbering the output will use.</summary>
    private void WriteList()
    {
        // Sorted by source page so the field reads in ascending order no matter how the sheet has
        // been rearranged.
        List<int> marked = Owner.Tiles
            .Where(tile => tile.IsMarkedForDeletion)
            .Select(tile => tile.SourcePage)
            .OrderBy(page => page)
            .ToList();

        // Raised around the assignment so the property change does not run OnDeleteListChanged,
        // which would re-parse the text just generated from the marks and re-apply them.
        _syncing = true;
        DeleteList = PageRangeParser.Describe(marked);
        _syncing = false;
    }

    private void SetMark(bool mark)
    {
        var selection = Owner.SelectedTiles;
        if (selection.Count == 0) { Fail(L.SelectPagesFirst); return; }

        foreach (PageTile tile in selection) tile.IsMarkedForDeletion = mark;

        //Never land on zero pages; that is not a valid file to produce and it would block
        //Export without the person understanding why.
        if (KeptCount == 0)
        {
            // Clearing the selection's marks brings the kept count back above zero, because every
            // unselected tile was already marked.
            foreach (PageTile tile in selection) tile.IsMarkedForDeletion = false;
            Fail(L.CannotDeleteEverything);
        }
        else
        {
            Error = null;
            Notice = null;
        }

        Owner.Renumber();
        WriteList();
        Refresh();
    }

    private void Rotate(int degrees)
    {
        foreach (PageTile tile in Target)
            tile.Rotation = Normalize(tile.Rotation + degrees);

        Error = null;
        Notice = null;
    }

    private void Fail(string message)
    {
        Error = message;
        Notice = null;
    }

    private void Refresh()
    {
        OnPropertyChanged(nameof(KeptCount));
        OnPropertyChanged(nameof(MarkedCount));
        OnPropertyChanged(nameof(MarkedLabel));
        Revalidate();
    }

    private static int Normalize(int degrees)
    {
        // The remainder keeps the sign of the dividend, so a negative one is lifted into 0..359:
        // -90 becomes 270 and 450 becomes 90.
        var normalized = degrees % 360;
        return normalized < 0 ? normalized + 360 : normalized;
    }
}
