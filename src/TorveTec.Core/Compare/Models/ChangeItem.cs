using TorveTec.Core.Models;

namespace TorveTec.Core.Compare.Models;

/// <summary>
/// A contiguous run of differences between the two documents, in navigable order:
/// a change number to jump to, a stated nature, the page it lands on, and the text
/// on either side.
/// </summary>
public sealed record ChangeItem
{
    /// <summary>One-based, in reading order. Drives 'jump to change #N'.</summary>
    public int Number { get; init; }

    /// <summary>What kind of difference this is.</summary>
    public required ChangeKind Kind { get; init; }

    /// <summary>The text that changed in the first document (empty on Insert).</summary>
    public string TextA { get; init; } = string.Empty;

    /// <summary>The text that changed in the second document (empty on Delete).</summary>
    public string TextB { get; init; } = string.Empty;

    /// <summary>Where the change sits in the first document, for highlighting.</summary>
    public IReadOnlyList<PageRect> RectsA { get; init; } = [];

    /// <summary>Where the change sits in the second document, for highlighting.</summary>
    public IReadOnlyList<PageRect> RectsB { get; init; } = [];

    /// <summary>A few words of unchanged text before the change, for orientation.</summary>
    public string ContextBefore { get; init; } = string.Empty;

    /// <summary>A few words of unchanged text after the change, for orientation.</summary>
    public string ContextAfter { get; init; } = string.Empty;

    /// <summary>
    /// True when the change alters a number, a date or money. These are the
    /// differences that most often carry legal consequence ($10,000 → $100,000).
    /// </summary>
    public bool IsNumeric { get; init; }

    /// <summary>The first word index of the change in document A, for ordering.</summary>
    public int AnchorA { get; init; } = -1;

    /// <summary>The first word index of the change in document B, for ordering.</summary>
    public int AnchorB { get; init; } = -1;

    /// <summary>The pages this change touches in document A, in reading order.</summary>
    public IReadOnlyList<int> PagesA =>
        [.. RectsA.Select(r => r.Page).Distinct().Order()];

    /// <summary>The pages this change touches in document B, in reading order.</summary>
    public IReadOnlyList<int> PagesB =>
        [.. RectsB.Select(r => r.Page).Distinct().Order()];

    /// <summary>The page to land on in document A, or 0 when the change added text.</summary>
    public int FirstPageA => PagesA.Count > 0 ? PagesA[0] : 0;

    /// <summary>The page to land on in document B, or 0 when the change removed text.</summary>
    public int FirstPageB => PagesB.Count > 0 ? PagesB[0] : 0;
}
