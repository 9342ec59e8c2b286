namespace TorveTec.Core.Tools.Watermark;

/// <summary>
/// Decoded picture used as a watermark: raw RGBA pixels, four bytes each.
/// </summary>
public sealed record WatermarkImage
{
    /// <summary>Width in pixels.</summary>
    public required int Width { get; init; }

    /// <summary>Height in pixels.</summary>
    public required int Height { get; init; }

    /// <summary>Pixels row by row, four bytes (R, G, B, A) each.</summary>
    public required byte[] Rgba { get; init; }

    /// <summary>Name of the file the picture came from, if any.</summary>
    public string? FileName { get; init; }

    /// <summary>True when the size is positive and the pixel buffer matches it.</summary>
    public bool IsValid => Width > 0 && Height > 0 && Rgba.Length == Width * Height * 4;
}
