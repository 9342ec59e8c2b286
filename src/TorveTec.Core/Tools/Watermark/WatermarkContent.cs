namespace TorveTec.Core.Tools.Watermark;

/// <summary>Typeface used for a text watermark.</summary>
public enum WatermarkTypeface { Sans, Serif, Mono }

/// <summary>Where the watermark sits on each page.</summary>
public enum WatermarkPlacement
{
    /// <summary>
    /// Nine fixed spots, row by row from the top; Tiled is outside the grid.
    /// </summary>
    TopLeft, TopCenter, TopRight,
    MiddleLeft, Center, MiddleRight,
    BottomLeft, BottomCenter, BottomRight,
    Tiled,
}

/// <summary>What the watermark stamps.</summary>
public enum WatermarkContent { Text, Image }
