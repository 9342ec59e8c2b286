using TorveTec.Core.Models;

namespace TorveTec.Core.Compare.Models;

/// <summary>
/// One word as the comparer sees it: its text, where it sits, and the attributes
/// (size, typeface, weight) that decide whether two words that are otherwise
/// identical should be reported at all.
/// </summary>
public sealed record ComparedWord
{
    /// <summary>The literal characters drawn on the page.</summary>
    public required string Text { get; init; }

    /// <summary>
    /// The word with its typography and case folded away, used only as the key the
    /// diff aligns on. It is the word, not the styling, that the differ must match.
    /// </summary>
    public required string Key { get; init; }

    /// <summary>One-based page the word sits on.</summary>
    public required int Page { get; init; }

    /// <summary>Where the word is drawn, in page space.</summary>
    public required PdfRect Box { get; init; }

    /// <summary>
    /// The second rectangle when the word broke across a line and was rejoined.
    /// Null for an ordinary word.
    /// </summary>
    public PdfRect? SecondBox { get; init; }

    /// <summary>The page the second half of a broken word is on, or zero.</summary>
    public int SecondPage { get; init; }

    /// <summary>Approximate drawn size in points.</summary>
    public double FontSize { get; init; }

    /// <summary>Typeface classification, used by the ignore-typography option.</summary>
    public FontKind Font { get; init; }

    /// <summary>True when the word is bold.</summary>
    public bool IsBold { get; init; }

    /// <summary>Position of the word in its document's reading order.</summary>
    public int Index { get; init; }

    /// <summary>Every place this word is drawn, for highlighting.</summary>
    public IEnumerable<PageRect> Rects()
    {
        // The first box is always yielded, so every word contributes at least one highlight
        // rectangle on its own page.
        yield return new PageRect(Page, Box);
        // Only a word rejoined across a line break has a second box; it may land on a different
        // page, which is why SecondPage travels with it rather than reusing Page.
        if (SecondBox is { } second)
        {
            // SecondPage is used as given here, so a rejoined word must set it alongside SecondBox
            // or the rectangle is tagged with page zero.
            yield return new PageRect(SecondPage, second);
        }
    }
}
