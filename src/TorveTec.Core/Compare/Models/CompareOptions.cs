namespace TorveTec.Core.Compare.Models;

/// <summary>
/// How the comparison treats differences that are noise rather than change.
/// Most flags default to on, because real legal packs are almost always
/// regenerated PDFs whose carried-over text differs in spacing, hyphenation and
/// header/footer placement, and flagging those buries the real amendments.
/// </summary>
public sealed record CompareOptions
{
    /// <summary>Default options: filter common formatting noise (watermarks, headers/footers) but still detect minor content edits.</summary>
    public static CompareOptions Default { get; } = new CompareOptions();

    /// <summary>Treat runs of spaces and line breaks as equal.</summary>
    public bool IgnoreWhitespace { get; init; } = true;

    /// <summary>Treat a word as equal when its size, weight and typeface differ.</summary>
    public bool IgnoreTypography { get; init; } = true;

    /// <summary>Treat 'Leases' and 'LEASES' as equal.</summary>
    public bool IgnoreCase { get; init; } = false;

    /// <summary>Treat 'leases,' and 'leases' as equal.</summary>
    public bool IgnorePunctuation { get; init; } = false;

    /// <summary>Ignore text repeating at the top or bottom of every page.</summary>
    public bool IgnoreRunningContent { get; init; } = true;

    /// <summary>Pair deleted text with inserted text that moved elsewhere unchanged.</summary>
    public bool DetectMoves { get; init; } = true;

    /// <summary>Flag changes that alter a number, a date, or money.</summary>
    public bool FlagNumbers { get; init; } = true;

    /// <summary>
    /// Minimum similarity (0 to 1) for deleted and inserted text to count as
    /// carried-over text that moved rather than a replacement. The default of 0.9
    /// allows a couple of characters of drift either side; anything less alike is
    /// reported as two ordinary, separate differences.
    /// </summary>
    public double MoveSimilarity { get; init; } = 0.9;

    /// <summary>Words of unchanged text to show on either side of a change.</summary>
    public int ContextWords { get; init; } = 8;
}
