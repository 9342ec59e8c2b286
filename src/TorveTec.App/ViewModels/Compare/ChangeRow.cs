using Avalonia.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using TorveTec.App.Localization;
using TorveTec.Core.Compare.Models;

namespace TorveTec.App.ViewModels.Compare;

/// <summary>
/// One row of the change list. The row carries its meaning in colour,
/// shape and text at once — never by colour alone — through the signs
/// below and through <see cref="TypeLabel"/>.
/// </summary>
public sealed partial class ChangeRow : ObservableObject
{
    public static readonly IBrush DeletedBrush = new SolidColorBrush(Color.FromRgb(196, 43, 28));
    public static readonly IBrush AddedBrush = new SolidColorBrush(Color.FromRgb(15, 123, 15));
    public static readonly IBrush ModifiedBrush = new SolidColorBrush(Color.FromRgb(168, 122, 16));
    public static readonly IBrush MovedBrush = new SolidColorBrush(Color.FromRgb(43, 136, 216));

    [ObservableProperty]
    private bool isSelected;

    [ObservableProperty]
    private string typeLabel = string.Empty;

    [ObservableProperty]
    private string pages = string.Empty;

    [ObservableProperty]
    private string text = string.Empty;

    [ObservableProperty]
    private string context = string.Empty;

    public ChangeRow(ChangeItem change)
    {
        Change = change;
    }

    public ChangeItem Change { get; }

    public ChangeKind Kind => Change.Kind;

    public int Number => Change.Number;

    /// <summary>
    /// Any kind not listed falls to the moved colour. Sign, TypeLabel, Pages and Text use the same
    /// fallback, so a new kind needs all of them kept in step.
    /// </summary>
    public static IBrush Brush(ChangeKind kind) => kind switch
    {
        ChangeKind.Deleted => DeletedBrush,
        ChangeKind.Added => AddedBrush,
        ChangeKind.Modified => ModifiedBrush,
        _ => MovedBrush,
    };

    public IBrush Tint => Brush(Kind);

    /// <summary>Minus, plus, tilde or arrow — the unambiguous meaning of the row.</summary>
    public string Sign => Kind switch
    {
        ChangeKind.Deleted => "−",
        ChangeKind.Added => "+",
        ChangeKind.Modified => "~",
        _ => "⇄",
    };

    public bool IsNumeric => Change.IsNumeric;

    /// <summary>
    /// Writes the row in the UI language, so a language switch reaches the
    /// change list again without recomputing the comparison.
    /// </summary>
    public void ApplyLanguage(LocalizedStrings l)
    {
        TypeLabel = Kind switch
        {
            ChangeKind.Deleted => l.CompareDeleted,
            ChangeKind.Added => l.CompareAdded,
            ChangeKind.Modified => l.CompareModified,
            _ => l.CompareMoved,
        };

        // Moved links the two pages with an arrow. Modified and any other kind list both with a
        // dot.
        Pages = Kind switch
        {
            ChangeKind.Deleted => $"A {Change.FirstPageA}",
            ChangeKind.Added => $"B {Change.FirstPageB}",
            ChangeKind.Moved => $"A {Change.FirstPageA} → B {Change.FirstPageB}",
            _ => $"A {Change.FirstPageA} · B {Change.FirstPageB}",
        };

        // Added and moved rows quote side B and deleted rows quote side A.
        Text = Kind switch
        {
            ChangeKind.Deleted => "«" + Shorten(Change.TextA) + "»",
            ChangeKind.Modified => Shorten(Change.TextA) + " → " + Shorten(Change.TextB),
            _ => "«" + Shorten(Change.TextB) + "»",
        };

        Context = Join(Change.ContextBefore, Change.ContextAfter);
    }

    /// <summary>
    /// The list filter — the type and the free search text. An empty search
    /// keeps every row.
    /// </summary>
    public bool Matches(ChangeKind? kind, string search)
    {
        // A null kind means no type filter.
        if (kind is { } wanted && Kind != wanted)
        {
            return false;
        }

        if (string.IsNullOrWhiteSpace(search))
        {
            return true;
        }

        // Searches the full texts, not the shortened display, so a match past character 90 still
        // keeps the row. Labels and page numbers are not searched.
        return Contains(Change.TextA, search) || Contains(Change.TextB, search)
            || Contains(Change.ContextBefore, search) || Contains(Change.ContextAfter, search);
    }

    private static bool Contains(string value, string search)
    {
        // Culture-aware and case-insensitive, so the result can vary with the current culture.
        return value.Contains(search, StringComparison.CurrentCultureIgnoreCase);
    }

    private static string Shorten(string text)
    {
        string flat = text.Replace('\n', ' ').Trim();
        // Newlines become spaces so a row stays on one line. Texts over 90 characters are cut to
        // 87 plus an ellipsis, so a 120-character text shows as 88.
        return flat.Length <= 90 ? flat : flat[..87] + "…";
    }

    private static string Join(string before, string after)
    {
        string front = Shorten(before);
        string back = Shorten(after);
        // An empty side drops its half. The outer ellipses mark cut context and ⟨…⟩ marks where
        // the change sits, e.g. before "the" with nothing after gives "…the ⟨…⟩".
        return (front.Length, back.Length) switch
        {
            (0, 0) => string.Empty,
            (_, 0) => "…" + front + " ⟨…⟩",
            (0, _) => "⟨…⟩ " + back + "…",
            _ => $"…{front} ⟨…⟩ {back}…",
        };
    }
}
