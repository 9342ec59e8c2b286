using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using TorveTec.App.Localization;

namespace TorveTec.App.ViewModels.Tools;

/// <summary>
/// One tile of the tools home: everything it shows and everything it can do,
/// so nothing about the launcher needs to know a workspace's name.
///
/// The icon and the tint are keys rather than values: they are looked up on the
/// application's live resources when the tile is drawn, which is what lets a
/// theme change the glyphs without a restart.
/// </summary>
public sealed partial class ToolCard(ToolEntry entry, string iconKey, string tintKey)
    : ObservableObject
{
    /// <summary>
    /// Only the key is kept, so the brush is resolved at read time.
    /// </summary>
    private readonly string tintKey = tintKey;

    [ObservableProperty]
    private string title = string.Empty;

    [ObservableProperty]
    private string hint = string.Empty;

    [ObservableProperty]
    private bool isEnabled = true;

    public ToolEntry Entry { get; } = entry;

    /// <summary>False only for the comparison, which picks its own two PDFs.</summary>
    public bool NeedsDocument => Entry is not ToolEntry.Compare;

    /// <summary>Opens the workspace behind this tile.</summary>
    public System.Windows.Input.ICommand? Open { get; set; }

    public string IconKey { get; } = iconKey;

    /// <summary>
    /// This is looked up on every read. It is null with no running application, a missing key, or a
    /// resource of another type.
    /// </summary>
    public IImage? Icon => Resource(IconKey) as IImage;

    public IBrush? Tint => Resource(tintKey) as IBrush;

    private static object? Resource(string key)
    {
        var application = Application.Current;
        return application is not null && application.TryFindResource(key, out var value)
            ? value
            : null;
    }

    /// <summary>
    /// Any entry not listed here, not just the images tool, gets the images title and hint.
    /// </summary>
    public void ApplyLanguage(LocalizedStrings l) => (Title, Hint) = Entry switch
    {
        ToolEntry.Split => (l.ToolSplit, l.ToolSplitHint),
        ToolEntry.Pages => (l.ToolPages, l.ToolPagesHint),
        ToolEntry.Delete => (l.ToolDelete, l.ToolDeleteHint),
        ToolEntry.Watermark => (l.ToolWatermark, l.ToolWatermarkHint),
        ToolEntry.Encrypt => (l.ToolEncrypt, l.ToolEncryptHint),
        ToolEntry.Decrypt => (l.ToolDecrypt, l.ToolDecryptHint),
        ToolEntry.Compare => (l.ToolCompare, l.ToolCompareHint),
        _ => (l.ToolImages, l.ToolImagesHint)
    };
}
