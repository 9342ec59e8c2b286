using TorveTec.Core.Models;

namespace TorveTec.Core.Compare.Models;

/// <summary>The result of comparing two documents.</summary>
public sealed class CompareResult
{
    public required ComparedDocument DocumentA { get; init; }
    public required ComparedDocument DocumentB { get; init; }

    /// <summary>Every change, in reading order.</summary>
    public required IReadOnlyList<ChangeItem> Changes { get; init; }

    public required CompareOptions Options { get; init; }

    /// <summary>How long the comparison took.</summary>
    public TimeSpan Elapsed { get; init; }

    /// <summary>
    /// True for an empty change list; only Changes decides this, not Options or the documents.
    /// </summary>
    public bool AreIdentical => Changes.Count == 0;

    /// <summary>
    /// Scans every change on each call, so Deleted, Added, Modified and Moved each walk the whole
    /// list again on every read.
    /// </summary>
    public int Count(ChangeKind kind) => Changes.Count(c => c.Kind == kind);

    /// <summary>
    /// Counts changes of every kind; while only the four named kinds occur, it equals Deleted +
    /// Added + Modified + Moved.
    /// </summary>
    public int Total => Changes.Count;
    public int Deleted => Count(ChangeKind.Deleted);
    public int Added => Count(ChangeKind.Added);
    public int Modified => Count(ChangeKind.Modified);
    public int Moved => Count(ChangeKind.Moved);

    /// <summary>Changes flagged as numeric.</summary>
    public int NumericChanges => Changes.Count(c => c.IsNumeric);

    /// <summary>Pages of document A touched by a change.</summary>
    public IReadOnlyList<int> PagesAffectedA =>
        [.. Changes.SelectMany(c => c.PagesA).Distinct().Order()];

    /// <summary>Pages of document B touched by a change.</summary>
    public IReadOnlyList<int> PagesAffectedB =>
        [.. Changes.SelectMany(c => c.PagesB).Distinct().Order()];

    /// <summary>
    /// Pages touched by a change: its pages in document B, or its pages in document A
    /// when it has none in B.
    /// </summary>
    public IReadOnlyList<int> PagesAffected =>
        [.. Changes.SelectMany(c => c.PagesB.Count > 0 ? c.PagesB : c.PagesA).Distinct().Order()];
}
