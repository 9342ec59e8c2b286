/*
 * Holds the watermark tool's settings for text or image, typeface, colour, opacity, rotation,
 * placement, layer and page scope. Nearly every setting's change hook calls Refresh, which
 * rebuilds a WatermarkSpec, sends it to the owner as a live preview limited to the target pages,
 * and revalidates. Spec is the single translation from panel state to core settings, clamping each
 * numeric field into range. ExecuteAsync reuses Spec and hands a WatermarkRequest to the owner's
 * file runner. The picked artwork belongs to the panel: Release disposes its preview bitmap when
 * an image is replaced and when the panel closes.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using TorveTec.App.Controls;
using TorveTec.App.Services;
using TorveTec.Core.Tools.Abstractions;
using TorveTec.Core.Tools.Watermark;

namespace TorveTec.App.ViewModels.Tools;

public sealed partial class WatermarkPanel : ToolPanel
{
    /// <summary>
    /// Entries are 0xRRGGBB integers; the first equals the colorRgb default, so the constructor
    /// starts with that swatch selected.
    /// </summary>
    private static readonly int[] Palette = [0xC0392B, 0x4A4A4A, 0x1F4E8C, 0x1E8F4E, 0x111111];

    /// <summary>
    /// Null until an image is picked; HasImage and ImagePreview are derived from it, so every
    /// assignment must also raise both notifications.
    /// </summary>
    private WatermarkArtwork? _artwork;

    public WatermarkPanel(ToolsViewModel owner) : base(owner)
    {
        // Nine cells; Tiled is outside the grid.
        foreach (WatermarkPlacement placement in Enum.GetValues<WatermarkPlacement>().Where(p => p != WatermarkPlacement.Tiled))
        {
            // Each cell gets the ChoosePosition command so it can pass itself back; none starts
            // selected because tiling is on by default.
            Positions.Add(new PositionCell(placement, Label(placement)) { Choose = ChoosePositionCommand });
        }

        foreach (int rgb in Palette)
        {
            // Only the swatch equal to the initial ColorRgb is marked selected.
            Colors.Add(new ColorChoice(rgb) { Choose = ChooseColorCommand, IsSelected = rgb == ColorRgb });
        }

        // Assigning through the generated property runs OnTextChanged when the sample differs from
        // the empty default, so a preview is pushed during construction.
        Text = L.WatermarkTextSample;

        CheckText();
    }

    public override PdfToolKind Kind => PdfToolKind.Watermark;

    public override string Title => L.ToolWatermark;

    public override string Hint => L.ToolWatermarkHint;

    public override string ActionLabel => L.WatermarkAction;

    public override bool UsesPageGrid => true;

    public override bool AllowsReorder => false;

    public override bool AllowsDeletion => false;

    public ObservableCollection<PositionCell> Positions { get; } = [];

    public ObservableCollection<ColorChoice> Colors { get; } = [];

    /// <summary>
    /// Two-way inverses of IsText and IsTiled; their change hooks raise these notifications.
    /// </summary>
    public bool IsImage { get => !IsText; set => IsText = !value; }

    public bool IsOnPage { get => !IsTiled; set => IsTiled = !value; }

    /// <summary>
    /// Index 3 is the custom choice in Spec's rotation switch: 0 gives 45°, 1 gives 0°, 2 gives
    /// 90°, 3 gives CustomRotation clamped to ±180°.
    /// </summary>
    public bool UsesCustomRotation => RotationIndex == 3;

    public bool HasImage => _artwork is not null;

    public Avalonia.Media.Imaging.Bitmap? ImagePreview => _artwork?.Preview;

    /// <summary>
    /// Both flags are false for an unencrypted document; for an encrypted one, exactly one is true,
    /// depending on whether a password is held.
    /// </summary>
    public bool KeepsPassword => Owner.DocumentIsEncrypted && !string.IsNullOrEmpty(Owner.Password);

    public bool DropsRestrictions => Owner.DocumentIsEncrypted && string.IsNullOrEmpty(Owner.Password);

    [ObservableProperty] private bool isText = true;

    [ObservableProperty] private string text = string.Empty;

    /// <summary>
    /// 1 selects Serif, 2 selects Mono, and any other value falls back to Sans.
    /// </summary>
    [ObservableProperty] private int typefaceIndex;

    [ObservableProperty] private bool isBold = true;

    /// <summary>
    /// A null size becomes 48 in Spec and is then clamped to 4–400.
    /// </summary>
    [ObservableProperty] private decimal? fontSize = 48;

    [ObservableProperty] private bool fitToWidth;

    [ObservableProperty] private string? imageDetail;

    [ObservableProperty] private double imageScalePercent = 100d;

    [ObservableProperty] private bool isPickingImage;

    [ObservableProperty] private int colorRgb = 0xC0392B;

    // Blank means the palette choice applies; a value must be six hex digits.
    [ObservableProperty] private string customColor = string.Empty;

    [ObservableProperty] private double opacityPercent = 30d;

    /// <summary>
    /// The default of 1 means 0° in Spec.
    /// </summary>
    [ObservableProperty] private int rotationIndex = 1;

    [ObservableProperty] private decimal? customRotation;

    // Tiled covers the page; position holds one stamp against a chosen edge.
    [ObservableProperty] private bool isTiled = true;

    /// <summary>
    /// A null margin becomes 0 in Spec and is clamped to 0–100 mm.
    /// </summary>
    [ObservableProperty] private decimal? marginMm = 20;

    [ObservableProperty] private WatermarkPlacement placement = WatermarkPlacement.Center;

    // Above the pages by default.
    [ObservableProperty] private bool isBehind;

    [ObservableProperty] private bool onlySelectedPages;

    [ObservableProperty] private string? notice;

    /// <summary>
    /// Source page numbers of the selected tiles in ascending order; when the panel is not limited
    /// to the selection the list is empty and TargetCount uses the document's page count instead.
    /// </summary>
    public IReadOnlyList<int> TargetPages =>
        OnlySelectedPages
            ? [.. Owner.SelectedTiles.Select(tile => tile.SourcePage).Order()]
            : [];

    private int TargetCount => OnlySelectedPages ? TargetPages.Count : Owner.DocumentPageCount;

    public override bool CanRun => !Spec().IsEmpty && TargetCount > 0 &&
        (!OnlySelectedPages || TargetPages.Count > 0);

    public override string Summary =>
        L.WatermarkSummary(TargetCount, Owner.DocumentPageCount, IsBehind ? L.LayerBehind : L.LayerOver);

    public override void OnOpened() => Refresh();

    public override void OnClosed()
    {
        // Passing nulls clears the owner's preview before the artwork bitmap is disposed.
        Owner.ShowWatermarkPreview(null, null);
        Release();
    }

    public override void OnTilesChanged()
    {
        base.OnTilesChanged();
        // Tile selection only affects the result when limited to selected pages; otherwise the
        // preview already covers every page.
        if (OnlySelectedPages)
        {
            Refresh();
        }
    }

    public override void ApplyLanguage()
    {
        base.ApplyLanguage();
        OnPropertyChanged(nameof(Notice));
        // Rebuilds the unsupported-character notice in the new language.
        CheckText();
    }

    [RelayCommand]
    private void ChoosePosition(PositionCell? cell)
    {
        if (cell is null)
        {
            return;
        }

        // Placement is set before IsTiled so that OnIsTiledChanged highlights the right cell; when
        // tiling was on, that hook also refreshes, so Refresh runs twice.
        Placement = cell.Placement;
        IsTiled = false;
        foreach (PositionCell other in Positions)
        {
            other.IsSelected = other == cell;
        }

        Refresh();
    }

    [RelayCommand]
    private void ChooseColor(ColorChoice? choice)
    {
        if (choice is null)
        {
            return;
        }

        ColorRgb = choice.Rgb;
        // Clearing is required because a valid CustomColor takes precedence over ColorRgb in Spec.
        CustomColor = string.Empty;
        foreach (ColorChoice other in Colors)
        {
            other.IsSelected = other == choice;
        }

        Refresh();
    }

    [RelayCommand]
    private async Task PickImageAsync()
    {
        // Prevents a second picker from opening while one is pending.
        if (IsPickingImage)
        {
            return;
        }

        IsPickingImage = true;
        try
        {
            WatermarkArtwork? artwork = await Owner.PickWatermarkImageAsync();
            if (artwork is null)
            {
                return;
            }

            // The old artwork is released only after a new one arrives, so cancelling or a throw
            // from the picker keeps the current image.
            Release();
            _artwork = artwork;
            ImageDetail = L.ImageChosen(artwork.Image.FileName ?? string.Empty,
                artwork.Image.Width, artwork.Image.Height);
            Error = null;
            // Switching to image mode triggers OnIsTextChanged, which refreshes as well.
            IsText = false;
            OnPropertyChanged(nameof(HasImage));
            OnPropertyChanged(nameof(ImagePreview));
            Refresh();
        }
        catch (Exception)
        {
            Error = L.ImageUnreadable;
        }
        finally
        {
            IsPickingImage = false;
        }
    }

    protected override Task ExecuteAsync()
    {
        WatermarkSpec spec = Spec();
        if (spec.IsEmpty)
        {
            // The message matches the mode, since an empty spec means missing text or a missing
            // image.
            Error = IsText ? L.WatermarkNeedsText : L.WatermarkNeedsImage;
            return Task.CompletedTask;
        }

        if (OnlySelectedPages && TargetPages.Count == 0)
        {
            Error = L.WatermarkNeedsPages;
            return Task.CompletedTask;
        }

        // The owner supplies the output path to the factory; Pages is empty when the whole
        // document is targeted.
        return Owner.RunIntoFileAsync(Kind, path => new WatermarkRequest
        {
            SourcePath = Owner.SourcePath,
            Password = Owner.Password,
            OutputPath = path,
            Watermark = spec,
            Pages = TargetPages,
            Layer = IsBehind ? WatermarkLayer.BehindContent : WatermarkLayer.OverContent
        });
    }

    /// <summary>
    /// Opacity 30 becomes 0.3, and anything below 2 becomes 0.02; IsTiled forces Tiled regardless
    /// of the stored Placement, which is kept for returning to position mode.
    /// </summary>
    private WatermarkSpec Spec() => new()
    {
        Content = IsText ? WatermarkContent.Text : WatermarkContent.Image,
        Text = Text,
        Typeface = TypefaceIndex switch
        {
            1 => WatermarkTypeface.Serif,
            2 => WatermarkTypeface.Mono,
            _ => WatermarkTypeface.Sans
        },
        IsBold = IsBold,
        FontSize = (double)Math.Clamp(FontSize ?? 48m, 4m, 400m),
        FitToWidth = FitToWidth,
        ColorRgb = Parse(CustomColor) ?? ColorRgb,
        Opacity = Math.Clamp(OpacityPercent, 2d, 100d) / 100d,
        Rotation = RotationIndex switch
        {
            1 => 0d,
            2 => 90d,
            3 => (double)Math.Clamp(CustomRotation ?? 0m, -180m, 180m),
            _ => 45d
        },
        Placement = IsTiled ? WatermarkPlacement.Tiled : Placement,
        MarginMm = (double)Math.Clamp(MarginMm ?? 0m, 0m, 100m),
        Image = _artwork?.Image,
        ImageScalePercent = Math.Clamp(ImageScalePercent, 1d, 100d)
    };

    private void Refresh()
    {
        // A null page set lets the preview apply to every page.
        Owner.ShowWatermarkPreview(new WatermarkPreview(Spec(), _artwork?.Preview),
            OnlySelectedPages ? new HashSet<int>(TargetPages) : null);
        Revalidate();
    }

    /// <summary>
    /// Center and any value outside the listed cases share the default label; the constructor never
    /// passes Tiled.
    /// </summary>
    private string Label(WatermarkPlacement placement) => placement switch
    {
        WatermarkPlacement.TopLeft => L.PositionTopLeft,
        WatermarkPlacement.TopCenter => L.PositionTopCenter,
        WatermarkPlacement.TopRight => L.PositionTopRight,
        WatermarkPlacement.MiddleLeft => L.PositionMiddleLeft,
        WatermarkPlacement.MiddleRight => L.PositionMiddleRight,
        WatermarkPlacement.BottomLeft => L.PositionBottomLeft,
        WatermarkPlacement.BottomCenter => L.PositionBottomCenter,
        WatermarkPlacement.BottomRight => L.PositionBottomRight,
        _ => L.PositionCenter,
    };

    private void CheckText()
    {
        // The notice is advisory only; CanRun does not consult it.
        IReadOnlyList<char> bad = Base14Text.Unsupported(Text);
        Notice = bad.Count == 0 ? null : L.UnsupportedCharacters(string.Join(" ", bad));
    }

    // Only a complete six-digit reference changes the colour; a half-typed one
    // keeps the swatch.
    private static int? Parse(string value)
    {
        // For example, " #a1b2c3" trims to "a1b2c3" and parses to 0xA1B2C3; "#a1b" has three
        // digits and yields null.
        string hex = value.Trim().TrimStart('#');
        return hex.Length == 6 && int.TryParse(hex, System.Globalization.NumberStyles.HexNumber,
            System.Globalization.CultureInfo.InvariantCulture, out int rgb)
            ? rgb
            : null;
    }

    private void Release()
    {
        // The bitmap is disposed before its reference is dropped, and the notifications make
        // bindings release the old preview.
        _artwork?.Preview.Dispose();
        _artwork = null;
        ImageDetail = null;
        OnPropertyChanged(nameof(HasImage));
        OnPropertyChanged(nameof(ImagePreview));
    }

    partial void OnIsTextChanged(bool value)
    {
        OnPropertyChanged(nameof(IsImage));
        Refresh();
    }

    partial void OnTextChanged(string value)
    {
        CheckText();
        Refresh();
    }

    partial void OnTypefaceIndexChanged(int value) => Refresh();

    partial void OnIsBoldChanged(bool value) => Refresh();

    partial void OnFontSizeChanged(decimal? value) => Refresh();

    partial void OnFitToWidthChanged(bool value) => Refresh();

    partial void OnImageScalePercentChanged(double value) => Refresh();

    partial void OnCustomColorChanged(string value)
    {
        // A valid reference deselects the swatches; clearing it hands the colour
        // back to ColorRgb.
        if (Parse(value) is not null)
        {
            foreach (ColorChoice other in Colors)
            {
                other.IsSelected = false;
            }
        }

        // Refresh runs even for a half-typed value, whose preview keeps the swatch colour.
        Refresh();
    }

    partial void OnOpacityPercentChanged(double value) => Refresh();

    partial void OnRotationIndexChanged(int value)
    {
        OnPropertyChanged(nameof(UsesCustomRotation));
        Refresh();
    }

    partial void OnCustomRotationChanged(decimal? value) => Refresh();

    partial void OnIsTiledChanged(bool value)
    {
        OnPropertyChanged(nameof(IsOnPage));
        // Bindings that read Placement are told to re-read it even though its stored value is
        // unchanged.
        OnPropertyChanged(nameof(Placement));
        // Tiling clears the grid highlight; leaving tiling highlights the stored placement, Center
        // at first.
        if (value)
        {
            foreach (PositionCell cell in Positions)
            {
                cell.IsSelected = false;
            }
        }
        else
        {
            foreach (PositionCell cell in Positions)
            {
                cell.IsSelected = cell.Placement == Placement;
            }
        }

        Refresh();
    }

    partial void OnMarginMmChanged(decimal? value) => Refresh();

    partial void OnIsBehindChanged(bool value) => Refresh();

    /// <summary>
    /// Toggling scope changes both the previewed page set and TargetCount, so validation reruns
    /// through Refresh.
    /// </summary>
    partial void OnOnlySelectedPagesChanged(bool value) => Refresh();
}
