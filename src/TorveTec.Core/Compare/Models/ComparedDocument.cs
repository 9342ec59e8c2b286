using TorveTec.Core.Models;

namespace TorveTec.Core.Compare.Models;

/// <summary>A line of comparable text, kept so differences can be shown in context.</summary>
public sealed class ComparedLine
{
    /// <summary>One-based page the line sits on.</summary>
    public required int Page { get; init; }

    /// <summary>The line's text.</summary>
    public required string Text { get; init; }

    /// <summary>Where the line is drawn.</summary>
    public required PdfRect Box { get; init; }

    /// <summary>The words on the line, in order.</summary>
    public required IReadOnlyList<ComparedWord> Words { get; init; }

    /// <summary>True when the line repeats at this spot on most pages.</summary>
    public bool IsRunningContent { get; set; }
}

/// <summary>One page of a document prepared for comparison.</summary>
public sealed class ComparedPage
{
    /// <summary>One-based page number.</summary>
    public required int Number { get; init; }

    /// <summary>Page width in points.</summary>
    public required double Width { get; init; }

    /// <summary>Page height in points.</summary>
    public required double Height { get; init; }

    /// <summary>The page's lines, in reading order.</summary>
    public required IReadOnlyList<ComparedLine> Lines { get; init; }
}

/// <summary>
/// A document prepared for comparison: every word extracted and ordered, plus the
/// lines those words belong to. This is what the differ aligns.
/// </summary>
public sealed class ComparedDocument
{
    /// <summary>Path of the source PDF.</summary>
    public required string Path { get; init; }

    /// <summary>The document's pages.</summary>
    public required IReadOnlyList<ComparedPage> Pages { get; init; }

    /// <summary>Every word in the document, in reading order across pages.</summary>
    public required IReadOnlyList<ComparedWord> Words { get; init; }

    /// <summary>File name alone, for headings.</summary>
    public string FileName => System.IO.Path.GetFileName(Path);

    /// <summary>Number of pages.</summary>
    public int PageCount => Pages.Count;

    /// <summary>Lines flagged as running content (headers and footers), or zero.</summary>
    public int RunningContentLines { get; init; }

    /// <summary>The page with the given number, or null when out of range.</summary>
    public ComparedPage? PageOf(int number)
    {
        // Page numbers are one-based while the list is zero-based, so page 1 reads Pages[0] and
        // page 12 of a 12-page document reads Pages[11]. Zero, negatives and anything past the
        // last page return null instead of throwing, so callers can pass FirstPageA or FirstPageB,
        // which are 0 for pure inserts or deletes, and simply get no page back.
        return number < 1 || number > Pages.Count ? null : Pages[number - 1];
    }
}
