namespace TorveTec.Core.Tools.Watermark;

/// <summary>
/// One placement of the artwork: its centre in PDF points (origin bottom-left), its unrotated size,
/// and its rotation in degrees, counter-clockwise.
/// </summary>
public readonly record struct WatermarkStamp(double CenterX, double CenterY, double Width, double Height, double Rotation);

/// <summary>The stamps for one page, and the font size text is set at.</summary>
public sealed record WatermarkPlan
{
    public IReadOnlyList<WatermarkStamp> Stamps { get; init; } = [];
    public double FontSize { get; init; }
}
