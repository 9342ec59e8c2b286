/*
 * Splits the open PDF in one of four ways, and shows how many parts that will make. Four flags
 * pick the mode, and one request builder serves both the preview and the real run. The preview
 * comes from SplitTool.Plan, so Summary and CanRun follow the current inputs, and a thrown
 * ArgumentException only means there is nothing to run yet. Changing a mode flag clears the error,
 * re-announces whether the page grid shows and refreshes the layout; edits to the ranges or the
 * count only revalidate.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using TorveTec.App.Localization;
using TorveTec.Core.Tools;
using TorveTec.Core.Tools.Abstractions;

namespace TorveTec.App.ViewModels.Tools;

/// <summary>
/// Splits by pages per part, by ranges, every N pages, by the page selection, or
/// part by part — and says how many parts the document will become.
/// </summary>
public sealed partial class SplitPanel(ToolsViewModel owner)
    : ToolPanel(owner)
{
    public override PdfToolKind Kind => PdfToolKind.Split;

    public override string Title => L.ToolSplit;

    public override string Hint => L.SplitHow;

    public override string ActionLabel => L.SplitAction;

    public override bool UsesPageGrid => BySelection;

    [ObservableProperty]
    private bool byRanges = true;

    [ObservableProperty]
    private bool everyN;

    [ObservableProperty]
    private bool bySelection;

    [ObservableProperty]
    private bool single;

    /// <summary>
    /// The flags are not exclusive, so order decides: EveryN and BySelection both true gives
    /// EveryNPages, and all four false gives Ranges.
    /// </summary>
    public SplitMode Mode => EveryN ? SplitMode.EveryNPages
        : BySelection ? SplitMode.SelectedPages
        : Single ? SplitMode.SinglePages : SplitMode.Ranges;

    [ObservableProperty]
    private string? rangesText;

    [ObservableProperty]
    private decimal? everyNPages;

    public override string Summary
    {
        get
        {
            // In selection mode the summary counts selected tiles rather than planned parts.
            if (Mode is SplitMode.SelectedPages)
                return L.PagesSelected(Owner.SelectedTiles.Count);

            var plan = TryPlan();
            return plan is null ? string.Empty : L.SplitPlan(plan.Count);
        }
    }

    public override bool CanRun => TryPlan() is { Count: > 0 };

    protected override Task ExecuteAsync()
    {
        var plan = TryPlan();
        if (plan is not { Count: > 0 })
        {
            // An empty plan with no selection suggests no document is open; in other modes it
            // points at the ranges syntax.
            Error = Mode is SplitMode.SelectedPages ? L.NeedDocument : L.SplitRangesHelp;
            return Task.CompletedTask;
        }

        // The owner picks the output folder and passes it to Build to make the final request.
        return Owner.RunIntoFolderAsync(Kind, Build);
    }

    public override void OnTilesChanged() => Revalidate();

    private SplitRequest Build(string directory) => new()
    {
        SourcePath = Owner.SourcePath!,
        Password = Owner.Password,
        Mode = Mode,
        Pages = [.. Owner.SelectedTiles.Select(tile => tile.SourcePage)],
        OutputDirectory = directory,
        Ranges = RangesText,
        EveryNPages = (int)Math.Max(EveryNPages ?? 1, 1)
    };

    private IReadOnlyList<IReadOnlyList<int>>? TryPlan()
    {
        if (Owner.SourcePath is null)
            return null;

        try
        {
            // The temp path only fills the required output directory while a plan is asked for;
            // the page count is clamped to at least 1.
            return SplitTool.Plan(Build(Path.GetTempPath()), Math.Max(Owner.DocumentPageCount, 1));
        }
        catch (ArgumentException)
        {
            // An out-of-range selection or a range past the end is the user's to
            // fix, not an application fault — the panel just cannot run yet.
            return null;
        }
    }

    private void ModeChanged()
    {
        Error = null;
        OnPropertyChanged(nameof(UsesPageGrid));
        Owner.RefreshLayout();
        Revalidate();
    }

    partial void OnByRangesChanged(bool value) => ModeChanged();

    partial void OnEveryNChanged(bool value) => ModeChanged();

    partial void OnBySelectionChanged(bool value) => ModeChanged();

    partial void OnSingleChanged(bool value) => ModeChanged();

    partial void OnRangesTextChanged(string? value) => Revalidate();

    partial void OnEveryNPagesChanged(decimal? value) => Revalidate();
}
