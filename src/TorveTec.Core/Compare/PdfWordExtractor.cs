using TorveTec.Core.Compare.Models;
using TorveTec.Core.Models;
using TorveTec.Core.Pdf;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.DocumentLayoutAnalysis;
using UglyToad.PdfPig.DocumentLayoutAnalysis.PageSegmenter;
using UglyToad.PdfPig.DocumentLayoutAnalysis.ReadingOrderDetector;
using UglyToad.PdfPig.DocumentLayoutAnalysis.WordExtractor;
using PdfRect = TorveTec.Core.Models.PdfRect;

namespace TorveTec.Core.Compare;

/// <summary>
/// Reads the words a PDF renders, in reading order, grouped into the lines the comparator aligns.
///
/// PdfPig hands back glyphs and the page does not guarantee they are drawn left to right or top
/// to bottom, so glyph order is never trusted. Columns are ordered as a whole
/// column at a time — the page's width never widens into a second "line" on a two-column
/// document.
///
/// Text that has no letter geometry is refused rather than compared: a scan with no OCR is a
/// refusal, not an empty document that would register as a wall of insertions.
/// </summary>
public static class PdfWordExtractor
{
    public static ComparedDocument Extract(
        string path,
        string? password,
        CompareOptions options,
        IProgress<double>? progress = null,
        CancellationToken cancellationToken = default)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(path);

        using var document = PdfDocumentReader.OpenDocument(path, password);

        var pages = new List<ComparedPage>(document.NumberOfPages);
        // The floor of one avoids dividing by zero when a document reports no pages.
        var total = Math.Max(document.NumberOfPages, 1);
        for (var number = 1; number <= document.NumberOfPages; number++)
        {
            // Cancellation is checked once per page, so a single slow page still finishes before
            // the loop stops.
            cancellationToken.ThrowIfCancellationRequested();

            var page = document.GetPage(number);
            var lines = LinesOf(page, number, options);
            pages.Add(new ComparedPage
            {
                Number = number,
                Width = page.Width,
                Height = page.Height,
                Lines = lines
            });

            progress?.Report(number / (double)total);
        }

        // This is checked before header marking. A document whose only text is running content
        // still passes here.
        if (pages.Sum(p => p.Lines.Sum(l => l.Words.Count)) == 0)
        {
            throw new PdfNoTextException(document.NumberOfPages);
        }

        // Marking has to happen before Flatten, because Flatten leaves out the lines marked as
        // running content.
        var marked = options.IgnoreRunningContent ? HeaderFooterDetector.Mark(pages) : 0;

        return new ComparedDocument
        {
            Path = path,
            Pages = pages,
            Words = Flatten(pages, options),
            RunningContentLines = marked
        };
    }

    /// <summary>
    /// The page's text as lines, each a run of words read left to right. The segmenter groups
    /// the glyphs into blocks, the detector orders those blocks, and lines are read out block
    /// by block — which is what keeps a right column from being glued onto the end of the left
    /// one. A page the segmenter cannot cut still yields its words in one column.
    /// </summary>
    private static List<ComparedLine> LinesOf(Page page, int number, CompareOptions options)
    {
        // An empty extractor input must not reach the segmenter: RecursiveXYCut.GetBlocks builds
        // a max over the words and throws on an empty sequence rather than returning nothing.
        var words = page.GetWords(NearestNeighbourWordExtractor.Instance)
            .Where(word => !string.IsNullOrWhiteSpace(word.Text))
            .ToList();
        var lines = new List<ComparedLine>();
        if (words.Count == 0)
        {
            return lines;
        }

        // RecursiveXYCut is the algorithm PdfPig's own documentation recommends for most
        // documents; it cuts columns and the gaps between paragraphs, including horizontal cuts
        // it makes inside a single paragraph. Understood honestly, though: this is still
        // geometric segmentation, not true layout analysis — PdfPig carries no tagged/structure
        // tree to recover document order from, so a document whose layout confuses the cutter
        // can still order its blocks imperfectly. RecursiveXYCut is the best available here, and
        // a wrong order never aborts the comparison, it only reads some lines late.
        IReadOnlyList<TextBlock> blocks = RecursiveXYCut.Instance.GetBlocks(words);
        // The reading-order detector is only given a non-empty block list.
        var ordered = blocks.Count > 0
            ? UnsupervisedReadingOrderDetector.Instance.Get(blocks).ToList()
            : new List<TextBlock>();

        if (ordered.Count == 0)
        {
            // Without an ordered block, the page's words become a single line read left to right.
            lines.Add(ToLine(
                words.OrderBy(w => w.BoundingBox.Left).ToList(),
                page, number, options));
            return lines;
        }

        foreach (var block in ordered)
        {
            foreach (var textLine in block.TextLines)
            {
                // Blank words are filtered again here because block text lines come from the
                // segmenter and are not the filtered list.
                var inOrder = textLine.Words.Where(w => !string.IsNullOrWhiteSpace(w.Text)).ToList();
                if (inOrder.Count > 0)
                {
                    // Each text line of a block becomes its own ComparedLine.
                    lines.Add(ToLine(inOrder, page, number, options));
                }
            }
        }

        return lines;
    }

    /// <summary>
    /// A run of words as one compared line. The line's box is the union of its word boxes, and
    /// each word carries its normalised key, font size, font family and weight.
    /// </summary>
    private static ComparedLine ToLine(
        List<Word> words,
        Page page,
        int number,
        CompareOptions options)
    {
        var wordsOut = new List<ComparedWord>(words.Count);
        // This is seeded from the first word's box so the union does not start at a default
        // rectangle's origin. The caller guarantees at least one word.
        var box = PdfRect.Union(default, Convert(words[0].BoundingBox, page.Height));

        foreach (var word in words)
        {
            var rect = Convert(word.BoundingBox, page.Height);
            box = PdfRect.Union(box, rect);

            var letters = word.Letters;
            var faceName = letters.Count > 0 ? letters[0].FontName ?? string.Empty : string.Empty;
            // The largest glyph size is used, so one oversized letter sets the size for the whole
            // word.
            var size = letters.Count > 0
                ? letters.Max(l => l.PointSize)
                : rect.Height;
            var text = XmlText.Clean(word.Text);

            wordsOut.Add(new ComparedWord
            {
                Text = text,
                Key = TextNormalizer.Word(text, options),
                Page = number,
                Box = rect,
                SecondPage = number,
                FontSize = size > 0 ? size : Math.Max(rect.Height, 8),
                Font = FontKindOf(faceName),
                IsBold = faceName.Contains("bold", StringComparison.OrdinalIgnoreCase)
                         || faceName.Contains("black", StringComparison.OrdinalIgnoreCase)
                         || faceName.Contains("heavy", StringComparison.OrdinalIgnoreCase)
            });
        }

        return new ComparedLine
        {
            Page = number,
            Text = string.Join(' ', wordsOut.Select(w => w.Text)),
            Box = box,
            Words = wordsOut
        };
    }


    /// <summary>
    /// Every non-running-content line's words in reading order, with a word hyphenated across
    /// a line break rejoined into the single word it was printed as. Both sides
    /// of a hyphenation are tagged so the break location can still be shown and pointed at.
    /// </summary>
    private static List<ComparedWord> Flatten(IReadOnlyList<ComparedPage> pages, CompareOptions options)
    {
        var flat = new List<ComparedWord>();
        var lines = pages.SelectMany(page => page.Lines).Where(line => !line.IsRunningContent).ToList();

        for (var i = 0; i < lines.Count; i++)
        {
            var words = lines[i].Words;
            for (var j = 0; j < words.Count; j++)
            {
                var word = words[j];
                var isLast = j == words.Count - 1;
                // Lines from every page form one list, so the next line can be on the next page
                // and a hyphen at a page end still rejoins.
                var next = i + 1 < lines.Count ? lines[i + 1] : null;

                // Only the last word of a line is checked for a break hyphen, so a hyphen in the
                // middle of a line is never treated as a break.
                if (isLast && next is not null && next.Words.Count > 0 && EndsHyphenated(word.Text))
                {
                    var head = next.Words[0];
                    flat.Add(Join(word, head, options, flat.Count));
                    // The fragment was absorbed; drop it from its own line so it is counted once.
                    lines[i + 1] = Without(next, 1);
                    continue;
                }

                flat.Add(word with { Index = flat.Count });
            }
        }

        return flat;
    }

    /// <summary>
    /// Whether the text ends in a break hyphen. The hyphen and the letter before it decide
    /// it, so the fragment itself never has to spell the whole word.
    /// </summary>
    private static bool EndsHyphenated(string text) =>
        text.Length >= 2
        && text[^1] is '-' or '\u00AD' or '‐' or '‑'
        && char.IsLetter(text[^2]);

    /// <summary>
    /// One word standing for a hyphenated pair. The break hyphen is dropped and the two
    /// fragments are rejoined, so a clean rejoin compares equal to the unbroken word; the
    /// second fragment's box and page are kept so the break can still be pointed at.
    /// </summary>
    private static ComparedWord Join(ComparedWord tail, ComparedWord head, CompareOptions options, int index)
    {
        // Exactly one trailing character is dropped. EndsHyphenated has already shown that
        // character is a hyphen.
        var text = string.Concat(tail.Text.AsSpan(0, tail.Text.Length - 1), head.Text);
        return tail with
        {
            Text = text,
            Key = TextNormalizer.Word(text, options),
            SecondBox = head.Box,
            SecondPage = head.Page,
            Index = index
        };
    }

    /// <summary>A copy of a line whose leading words were absorbed, so they are counted once.</summary>
    private static ComparedLine Without(ComparedLine line, int skip) => new()
    {
        Page = line.Page,
        Text = line.Text,
        Box = line.Box,
        Words = [.. line.Words.Skip(skip)],
        IsRunningContent = line.IsRunningContent
    };

    /// <summary>
    /// A PDF word box has its origin at the bottom-left corner; the renderer and the location
    /// anchors work top-left.
    /// </summary>
    private static PdfRect Convert(PdfRectangle box, double pageHeight) =>
        new(box.Left, pageHeight - box.Top, Math.Max(box.Width, 0.1), Math.Max(box.Height, 0.1));

    /// <summary>
    /// Classifies a font family name into the three families the comparator renders with.
    /// An unrecognised hand-written or display face falls back to sans-serif.
    /// </summary>
    private static FontKind FontKindOf(string fontName)
    {
        // Monospace is tested first, so a name that contains both a mono and a serif hint is
        // classified as Mono.
        if (Contains(fontName, "courier", "mono", "consol"))
        {
            return FontKind.Mono;
        }

        // These are substring tests, so a sans hint is tested before the serif ones: "sans-serif"
        // contains "serif", and a Book weight is no serif face ("Bookman" and "Book Antiqua" are).
        if (Contains(fontName, "sans"))
        {
            return FontKind.Sans;
        }

        return Contains(fontName, "times", "serif", "georgia", "garamond", "roman", "cambria", "bookman", "antiqua", "minion")
            ? FontKind.Serif
            : FontKind.Sans;
    }

    private static bool Contains(string value, params string[] needles) =>
        needles.Any(needle => value.Contains(needle, StringComparison.OrdinalIgnoreCase));
}
