using Avalonia.Controls;
using Avalonia.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using TorveTec.App.Localization;
using TorveTec.Core.Models;

namespace TorveTec.App.ViewModels;

/// <summary>
/// One selectable output format, as the UI sees it.
/// </summary>
public sealed partial class FormatChoice : ObservableObject
{
    public FormatChoice(OutputFormat format)
    {
        Format = format;
    }

    /// <summary>The format this choice maps to.</summary>
    public OutputFormat Format { get; }

    /// <summary>The glyph for the format, looked up in the application resources.</summary>
    public IImage? Icon => Format switch
    {
        OutputFormat.Word => Resource("IconWord"),
        OutputFormat.Excel => Resource("IconExcel"),
        OutputFormat.PowerPoint => Resource("IconPowerPoint"),
        OutputFormat.Html => Resource("IconHtml"),
        _ => Resource("IconText"),
    };

    /// <summary>Null when the key is missing or resolves to something that is not an image.</summary>
    static IImage? Resource(string key) =>
        Avalonia.Application.Current?.TryFindResource(key, out var res) == true
            ? res as IImage
            : null;

    /// <summary>Whether this format belongs to the conversion being requested.</summary>
    [ObservableProperty] bool isSelected;

    /// <summary>False when the loaded document has no text to convert.</summary>
    [ObservableProperty] bool isEnabled = true;

    /// <summary>
    /// Empty until ApplyLanguage runs, and refreshed on each language change.
    /// </summary>
    [ObservableProperty] string title = string.Empty;
    [ObservableProperty] string hint = string.Empty;
    /// <summary>
    /// Product names stay untranslated; only plain text takes the localized title.
    /// </summary>
    [ObservableProperty] string shortName = string.Empty;

    /// <summary>
    /// Re-reads the display strings from the localized register and applies whether the
    /// loaded document has text.
    /// </summary>
    public void ApplyLanguage(LocalizedStrings l, bool documentHasText)
    {
        (Title, Hint, ShortName) = Format switch
        {
            OutputFormat.Word => (l.FormatWord, l.FormatWordHint, "Word"),
            OutputFormat.Excel => (l.FormatExcel, l.FormatExcelHint, "Excel"),
            OutputFormat.PowerPoint => (l.FormatPowerPoint, l.FormatPowerPointHint, "PowerPoint"),
            OutputFormat.Text => (l.FormatText, l.FormatTextHint, l.FormatText),
            OutputFormat.Html => (l.FormatHtml, l.FormatHtmlHint, "HTML"),
            _ => (Format.ToString(), string.Empty, Format.ToString()),
        };

        // Only enablement changes here; IsSelected is left as it was, so a disabled format keeps
        // its selection.
        IsEnabled = documentHasText;
        // Must follow the tuple assignment, which would otherwise overwrite it. A later call with
        // text restores the normal hint.
        if (!documentHasText) Hint = l.FormatUnavailableNoText;
    }
}
