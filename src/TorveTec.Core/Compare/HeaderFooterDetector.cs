using System.Text.RegularExpressions;
using TorveTec.Core.Compare.Models;

namespace TorveTec.Core.Compare;

/// <summary>
/// Tags the repeated top/bottom band of a compared document.
/// The rule is purely positional and identical for both sides, so a header is excluded from
/// both documents or from neither; it never compares a line across sides, which is why the
/// detector needs no knowledge of which side a line came from. A line joins only when its
/// wording repeats on a large share of the pages, or is a bare page number — anything else
/// near the margin stays in the comparison, because missing a genuine header difference is
/// the failure this tool exists to prevent.
/// </summary>
public static partial class HeaderFooterDetector
{
    /// <summary>The share of the page a header occupies, counted from the top.</summary>
    private const double HeaderBand = 0.10;

    /// <summary>The share of the page a footer occupies, counted from the bottom.</summary>
    private const double FooterBand = 0.90;

    /// <summary>
    /// The share of the pages a line must repeat on to be ignored; never fewer than two
    /// pages, so on a two-page document a pair of identical margin lines still qualifies.
    /// </summary>
    private const double RepeatShare = 0.6;

    /// <summary>
    /// Marks the lines that should be ignored and reports how many were marked. Returns
    /// zero when fewer than two pages were compared, because nothing can repeat on one.
    /// </summary>
    public static int Mark(IReadOnlyList<ComparedPage> pages)
    {
        if (pages.Count < 2)
        {
            return 0;
        }

        // Two of three pages gives Ceiling(1.8) = 2; ten pages gives Ceiling(6.0) = 6. The floor
        // of two keeps a one-off line from counting as repeated.
        var required = Math.Max(2, (int)Math.Ceiling(pages.Count * RepeatShare));
        // Each band gets only one winning shape, so a second repeated header line in the same band
        // is only marked if it also matches the page-number pattern.
        var topCandidate = MostRepeated(pages, top: true, required);
        var footerCandidate = MostRepeated(pages, top: false, required);

        var marked = 0;
        foreach (var page in pages)
        {
            var topLimit = page.Height * HeaderBand;
            var bottomLimit = page.Height * FooterBand;
            foreach (var line in page.Lines)
            {
                // Box.Top is measured from the top of the page after conversion, so a smaller
                // value is nearer the top edge.
                var inHeader = line.Box.Top <= topLimit;
                // Only a line's top edge is tested, so a footer line whose top sits just above the
                // band is left in the comparison.
                var inFooter = line.Box.Top >= bottomLimit;
                if (!inHeader && !inFooter)
                {
                    continue;
                }

                var shape = Shape(line.Text);
                // && binds tighter than ||, so this reads as (inHeader and header match) or
                // (inFooter and footer match). A null candidate never equals a shape.
                var repeated = inHeader && shape == topCandidate
                    || inFooter && shape == footerCandidate;
                // A bare page number is marked even when no candidate shape repeated, for example
                // "Page 3 of 12" or "4/10".
                if (repeated || PageNumber().IsMatch(line.Text.Trim()))
                {
                    line.IsRunningContent = true;
                    marked++;
                }
            }
        }

        return marked;
    }

    /// <summary>
    /// The shape of the line that appears in the band on the most pages, provided it
    /// reaches <paramref name="minimum"/>. Only substantial lines are considered, so a
    /// stray "I" near the corner cannot win on frequency and mask a real header.
    /// </summary>
    private static string? MostRepeated(IReadOnlyList<ComparedPage> pages, bool top, int minimum)
    {
        var counts = new Dictionary<string, int>(StringComparer.Ordinal);
        foreach (var page in pages)
        {
            var limit = top ? page.Height * HeaderBand : page.Height * FooterBand;
            // Distinct makes each shape count at most once per page, so the count is a number of
            // pages and is comparable to minimum.
            var shapes = page.Lines
                .Where(line => top ? line.Box.Top <= limit : line.Box.Top >= limit)
                .Select(line => Shape(line.Text))
                .Where(text => text.Length >= 6)
                .Distinct(StringComparer.Ordinal);

            foreach (var shape in shapes)
            {
                counts[shape] = counts.GetValueOrDefault(shape) + 1;
            }
        }

        // Ties on page count go to the longer shape, and any ordering left after that is not
        // specified here.
        return counts
            .Where(pair => pair.Value >= minimum)
            .OrderByDescending(pair => pair.Value)
            .ThenByDescending(pair => pair.Key.Length)
            .Select(pair => pair.Key)
            .FirstOrDefault();
    }

    /// <summary>
    /// Reduces a line to shape so it can be recognised across pages. A header repeats, but
    /// the page numbers and dates in it change; spaces are collapsed and every digit run
    /// becomes a placeholder, so "Report – Q1" on page one matches "Report – Q2" on page two
    /// while a genuinely different line does not.
    /// </summary>
    private static string Shape(string text) =>
        Digits().Replace(CollapseSpaces().Replace(text.Trim(), " "), "#");

    /// <summary>
    /// This is anchored at both ends and is tested against the trimmed line, so "Page 3" matches
    /// but "See page 3" does not.
    /// </summary>
    [GeneratedRegex(@"^(?:p(?:[áa]g(?:ina)?|age)?\.?\s*)?\d{1,4}(?:\s*(?:/|de|of)\s*\d{1,4})?$",
        RegexOptions.IgnoreCase)]
    private static partial Regex PageNumber();

    [GeneratedRegex(@"\d+")]
    private static partial Regex Digits();

    [GeneratedRegex(@"\s{2,}")]
    private static partial Regex CollapseSpaces();
}
