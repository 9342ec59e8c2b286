using System.Text;
using System.Text.RegularExpressions;
using TorveTec.Core.Compare.Models;

namespace TorveTec.Core.Compare;

/// <summary>
/// The single rule set that decides what counts as the same text.
///
/// The comparison key is what the words are compared by; the displayed text is never changed,
/// so ignoring punctuation never makes a report quote something a person did not write.
///
/// Every rule below is a function of the word's own characters and of the options alone, so
/// both documents are normalised in exactly the same way.
/// </summary>
public static partial class TextNormalizer
{
    public static string Word(string text, CompareOptions options)
    {
        if (string.IsNullOrWhiteSpace(text))
        {
            return string.Empty;
        }

        // Normalise to NFC before anything reads the letters, so a precomposed "é" and "e"
        // followed by a combining acute compare as the same word.
        var value = text.Normalize(NormalizationForm.FormC);

        // Typography runs before the whitespace and punctuation steps, so the spaces and dashes it
        // produces are then collapsed or stripped as well.
        if (options.IgnoreTypography)
        {
            value = Typography(value);
        }

        if (options.IgnoreWhitespace)
        {
            // Every run of whitespace, a single tab or newline too, becomes one space.
            value = Spacing().Replace(value, " ").Trim();
        }

        if (options.IgnorePunctuation)
        {
            value = StripPunctuation(value);
        }

        // Lower-casing is last and uses the invariant culture, so both documents get the same
        // result whatever machine runs the comparison.
        if (options.IgnoreCase)
        {
            value = value.ToLowerInvariant();
        }

        return value;
    }

    /// <summary>
    /// Block text keeps its word boundaries — a table cell holding "1 234" and one holding
    /// "1234" are different content even when the digits match — but the whole block is
    /// normalised the same way its words are, by the same function of the text within it.
    /// </summary>
    public static string Block(string text, CompareOptions options) => Word(text, options);

    /// <summary>
    /// Collapses the typographic variants people retype and no policy means: curly and angle
    /// quotes and primes to straight quotes, the dash family and the minus sign to a hyphen,
    /// the non-breaking and fixed-width spaces to a space, the ellipsis to three dots, and
    /// soft hyphens and invisible characters dropped.
    /// </summary>
    private static string Typography(string value)
    {
        var builder = new StringBuilder(value.Length);
        foreach (var character in value)
        {
            switch (character)
            {
                // Soft hyphens and invisible characters: deleted.
                case '\u00AD': // soft hyphen
                case '\u200B': // zero-width space
                case '\u200C': // zero-width non-joiner
                case '\u200D': // zero-width joiner
                case '\uFEFF': // byte-order mark
                    // These characters are removed, which makes the result shorter than the input.
                    continue;

                // Single quotes, accents used as quotes and primes → '.
                case '`':
                case '\u00B4':
                case '\u2018':
                case '\u2019':
                case '\u201A':
                case '\u201B':
                case '\u2032': // prime
                    builder.Append('\'');
                    continue;

                // Double quotes, guillemets and double primes → ".
                case '\u00AB':
                case '\u00BB':
                case '\u201C':
                case '\u201D':
                case '\u201E':
                case '\u201F':
                case '\u2033': // double prime
                    builder.Append('"');
                    continue;

                // Hyphens, dashes and the minus sign → -.
                case '\u2010':
                case '\u2011':
                case '\u2012':
                case '\u2013':
                case '\u2014':
                case '\u2015':
                case '\u2212':
                    builder.Append('-');
                    continue;

                // Non-breaking and fixed-width spaces → a plain space.
                case '\u00A0':
                case '\u2002':
                case '\u2003':
                case '\u2007':
                case '\u2009':
                case '\u202F':
                case '\u205F':
                case '\u3000': // ideographic space
                    builder.Append(' ');
                    continue;

                case '\u2026':
                    // One character becomes three, so the key can be longer than the text.
                    builder.Append("...");
                    continue;
            }

            builder.Append(character);
        }

        return builder.ToString();
    }

    /// <summary>
    /// Punctuation is dropped rather than replaced, so "Q1 2026," and "Q1 2026" meet, while a
    /// separator <em>inside</em> a number or date group is kept — "1,234" must not become
    /// "1234" merely because this policy is on.
    /// </summary>
    private static string StripPunctuation(string value)
    {
        var builder = new StringBuilder(value.Length);
        for (var i = 0; i < value.Length; i++)
        {
            var c = value[i];
            if (char.IsLetterOrDigit(c) || char.IsWhiteSpace(c) || IsCurrency(c) || c == '%')
            {
                builder.Append(c);
                continue;
            }

            // && binds tighter than "is", and the pattern applies to c alone, so this means
            // digit-before, digit-after and a separator in between. For example, "1,234" keeps its
            // comma and "2026," loses its comma.
            var inNumber = i > 0 && i + 1 < value.Length
                && char.IsDigit(value[i - 1])
                && char.IsDigit(value[i + 1])
                && c is ',' or '.' or ':' or '/' or '-';
            if (inNumber)
            {
                builder.Append(c);
            }
        }

        // Removing punctuation can leave runs of spaces, for example "a - b" becomes "a  b", so
        // they are collapsed again here.
        return Spacing().Replace(builder.ToString(), " ").Trim();
    }

    private static bool IsCurrency(char c) =>
        char.GetUnicodeCategory(c) is System.Globalization.UnicodeCategory.CurrencySymbol;

    /// <summary>
    /// Whether the text contains a number or a date at all. Numbers and dates are judged
    /// word by word: changed wording around an unchanged figure is not a numbers or dates
    /// difference. Text with no digit in it is <i>never</i> one.
    /// </summary>
    public static bool HasNumberOrDate(string text) =>
        !string.IsNullOrEmpty(text) && NumberOrDate().IsMatch(text);

    /// <summary>
    /// How close two lines are by the words they share, from 0.0 to 1.0. Used
    /// only to decide whether an unmatched line pair is one edited line or one removed plus
    /// one inserted.
    /// </summary>
    public static double Similarity(string a, string b)
    {
        if (string.IsNullOrWhiteSpace(a) || string.IsNullOrWhiteSpace(b))
        {
            // Two blank lines count as identical. One blank line against a non-blank line counts
            // as completely different.
            return string.IsNullOrWhiteSpace(a) && string.IsNullOrWhiteSpace(b) ? 1 : 0;
        }

        if (string.Equals(a, b, StringComparison.Ordinal))
        {
            return 1;
        }

        var left = Split(a);
        var right = Split(b);
        if (left.Count == 0 || right.Count == 0)
        {
            return 0;
        }

        var counts = new Dictionary<string, int>(StringComparer.Ordinal);
        foreach (var token in left)
        {
            counts[token] = counts.GetValueOrDefault(token) + 1;
        }

        var shared = 0;
        foreach (var token in right)
        {
            if (counts.TryGetValue(token, out var remaining) && remaining > 0)
            {
                counts[token] = remaining - 1;
                shared++;
            }
        }

        // This is the Dice coefficient over word multisets. For example, "a b c" against "a b d"
        // shares 2 words and gives 2·2/6 ≈ 0.67.
        return 2.0 * shared / (left.Count + right.Count);
    }

    private static List<string> Split(string value) =>
        value.Split(' ', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToList();

    [GeneratedRegex(@"\s+")]
    private static partial Regex Spacing();

    /// <summary>
    /// The alternatives are tried left to right, so grouped thousands such as "1,234.5" are matched
    /// before the plain "\d+" fallback.
    /// </summary>
    [GeneratedRegex(@"\d{1,3}(?:[.,]\d{3})+(?:[.,]\d+)?|\d+[.,]\d+|\d{1,4}[/-]\d{1,2}[/-]\d{1,4}|\d+\s?%|\d+")]
    private static partial Regex NumberOrDate();
}
