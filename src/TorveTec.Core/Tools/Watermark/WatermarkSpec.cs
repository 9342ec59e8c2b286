namespace TorveTec.Core.Tools.Watermark;

/// <summary>
/// Everything the user chose for a watermark: its artwork, look and placement.
/// </summary>
public sealed record WatermarkSpec
{
    /// <summary>Whether the watermark is text or a picture.</summary>
    public WatermarkContent Content { get; init; }

    /// <summary>Text drawn when <see cref="Content"/> is text.</summary>
    public string Text { get; init; } = string.Empty;

    /// <summary>Standard font family for the text.</summary>
    public WatermarkTypeface Typeface { get; init; }

    /// <summary>Whether the text is set in bold.</summary>
    public bool IsBold { get; init; } = true;

    /// <summary>Requested glyph size in points.</summary>
    public double FontSize { get; init; } = 48.0;

    /// <summary>Whether the text is resized to fill the page.</summary>
    public bool FitToWidth { get; init; } = true;

    /// <summary>Colour as 0xRRGGBB.</summary>
    public int ColorRgb { get; init; } = 0xC0392B;

    /// <summary>Opacity from 0 (invisible) to 1 (solid).</summary>
    public double Opacity { get; init; } = 0.3;

    /// <summary>Rotation in degrees.</summary>
    public double Rotation { get; init; } = 45.0;

    /// <summary>Where the mark lands on the page, or whether it is tiled.</summary>
    public WatermarkPlacement Placement { get; init; } = WatermarkPlacement.Center;

    /// <summary>Distance kept from the page edges, in millimetres.</summary>
    public double MarginMm { get; init; } = 12.0;

    /// <summary>Picture drawn when <see cref="Content"/> is an image.</summary>
    public WatermarkImage? Image { get; init; }

    /// <summary>Picture width as a percentage of the page width.</summary>
    public double ImageScalePercent { get; init; } = 40.0;

    /// <summary>True when there is nothing to draw.</summary>
    public bool IsEmpty => Content != WatermarkContent.Text
        ? !(Image is { IsValid: true })
        : string.IsNullOrWhiteSpace(Text);

    /// <summary>Red channel of <see cref="ColorRgb"/>.</summary>
    public byte Red => (byte)((ColorRgb >> 16) & 0xFF);

    /// <summary>Green channel of <see cref="ColorRgb"/>.</summary>
    public byte Green => (byte)((ColorRgb >> 8) & 0xFF);

    /// <summary>Blue channel of <see cref="ColorRgb"/>.</summary>
    public byte Blue => (byte)(ColorRgb & 0xFF);
}
