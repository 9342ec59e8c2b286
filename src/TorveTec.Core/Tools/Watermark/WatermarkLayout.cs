namespace TorveTec.Core.Tools.Watermark;

/// <summary>
/// Where, how big and how often a watermark's artwork lands on a page.
/// Pure geometry — no drawing, no PDF writer — so every placement rule is
/// checkable in isolation.
/// </summary>
public static class WatermarkLayout
{
    /// <summary>Typographic points per millimetre.</summary>
    public const double PointsPerMillimeter = 72.0 / 25.4;

    /// <summary>
    /// Below this a watermark cannot be read even by the person who set it.
    /// </summary>
    private const double MinimumFontSize = 4.0;

    /// <summary>Above this the glyphs alone would nearly fill a page.</summary>
    private const double MaximumFontSize = 400.0;

    /// <summary>
    /// Hard ceiling on stamps per page. A pathological combination of small
    /// text and large pages would otherwise emit tens of thousands of strokes
    /// on every page — slow to write and slow for every viewer.
    /// </summary>
    private const int MaximumTiles = 400;

    /// <summary>
    /// Plans the stamps for one page of the given size.
    /// </summary>
    public static WatermarkPlan For(WatermarkSpec spec, double pageWidth, double pageHeight)
    {
        if (spec.IsEmpty || pageWidth <= 0.0 || pageHeight <= 0.0)
        {
            return new WatermarkPlan { Stamps = [], FontSize = spec.FontSize };
        }

        // Margins are limited to 0–100 mm before conversion. For example, 12 mm becomes 12 × 72 /
        // 25.4 ≈ 34.0 pt.
        double margin = Math.Clamp(spec.MarginMm, 0.0, 100.0) * PointsPerMillimeter;
        // Even if the margins would eat the whole page, at least 20% of each dimension stays
        // available. On a 595 pt wide page with 34 pt margins, the available width is 527 pt.
        double availableWidth = Math.Max(pageWidth - 2.0 * margin, pageWidth * 0.2);
        double availableHeight = Math.Max(pageHeight - 2.0 * margin, pageHeight * 0.2);

        (double width, double height, double fontSize) = Measure(
            spec, pageWidth, availableWidth, availableHeight);

        // Nothing to draw: the artwork measured to no width or no height.
        if (width <= 0.0 || height <= 0.0)
        {
            return new WatermarkPlan { Stamps = [], FontSize = fontSize };
        }

        IReadOnlyList<WatermarkStamp> stamps = spec.Placement == WatermarkPlacement.Tiled
            ? Tile(spec, pageWidth, pageHeight, width, height)
            : [Single(spec, pageWidth, pageHeight, width, height, margin)];

        return new WatermarkPlan { Stamps = stamps, FontSize = fontSize };
    }

    /// <summary>
    /// Width and height of the axis-aligned box that contains a rectangle of
    /// the given size once rotated by <paramref name="degrees"/>.
    /// </summary>
    public static (double width, double height) RotatedBounds(double width, double height, double degrees)
    {
        // A 100×20 box at 45° has cos = sin ≈ 0.707, so its bounds are about 84.9 × 84.9.
        double radians = degrees * Math.PI / 180.0;
        double cos = Math.Abs(Math.Cos(radians));
        double sin = Math.Abs(Math.Sin(radians));
        return (width * cos + height * sin, width * sin + height * cos);
    }

    private static (double width, double height, double fontSize) Measure(
        WatermarkSpec spec,
        double pageWidth,
        double availableWidth,
        double availableHeight)
    {
        // Image is never null here: IsEmpty already rejected non-text content without a valid
        // picture, so Width and Height are positive.
        if (spec.Content == WatermarkContent.Image)
        {
            WatermarkImage image = spec.Image!;
            double width = pageWidth * Math.Clamp(spec.ImageScalePercent, 1.0, 100.0) / 100.0;
            // Height follows the picture's aspect ratio. A 200×100 px image at 238 pt wide becomes
            // 119 pt high.
            double height = width * image.Height / image.Width;
            // The picture keeps the chosen share of the page width; it only shrinks when its
            // rotated box would not fit the margined area.
            double scale = Math.Min(1.0, FitScale(width, height, spec.Rotation, availableWidth, availableHeight));
            return (width * scale, height * scale, spec.FontSize);
        }

        // These are measured at a 1 pt size, so multiplying by the point size gives the real
        // extent.
        double unitWidth = Base14Text.MeasureEm(spec.Text, spec.Typeface, spec.IsBold);
        double unitHeight = Base14Text.CapHeightEm(spec.Typeface, spec.IsBold);
        if (unitWidth <= 0.0)
        {
            return (0, 0, spec.FontSize);
        }

        double point = Math.Clamp(spec.FontSize, MinimumFontSize, MaximumFontSize);
        if (spec.FitToWidth)
        {
            // Because the units are per point, the fit scale is the point size itself. The result
            // is still clamped, so fitted text may overflow or underfill the area.
            point = Math.Clamp(
                FitScale(unitWidth, unitHeight, spec.Rotation, availableWidth, availableHeight),
                MinimumFontSize,
                MaximumFontSize);
        }

        return (unitWidth * point, unitHeight * point, point);
    }

    private static double FitScale(
        double width, double height, double rotation, double availableWidth, double availableHeight)
    {
        (double boundsWidth, double boundsHeight) = RotatedBounds(width, height, rotation);
        if (boundsWidth <= 0.0 || boundsHeight <= 0.0)
        {
            return 1.0;
        }

        // Taking the smaller ratio keeps the rotated box inside both dimensions.
        return Math.Min(availableWidth / boundsWidth, availableHeight / boundsHeight);
    }

    private static WatermarkStamp Single(
        WatermarkSpec spec, double pageWidth, double pageHeight, double width, double height, double margin)
    {
        (double boundsWidth, double boundsHeight) = RotatedBounds(width, height, spec.Rotation);
        // These are the extreme centre positions that keep the rotated box inside the margins.
        double left = margin + boundsWidth / 2.0;
        double right = pageWidth - margin - boundsWidth / 2.0;
        double bottom = margin + boundsHeight / 2.0;
        double top = pageHeight - margin - boundsHeight / 2.0;

        double centerX = spec.Placement switch
        {
            WatermarkPlacement.TopLeft or WatermarkPlacement.MiddleLeft or WatermarkPlacement.BottomLeft => left,
            WatermarkPlacement.TopRight or WatermarkPlacement.MiddleRight or WatermarkPlacement.BottomRight => right,
            _ => pageWidth / 2.0,
        };
        double centerY = spec.Placement switch
        {
            WatermarkPlacement.TopLeft or WatermarkPlacement.TopCenter or WatermarkPlacement.TopRight => top,
            WatermarkPlacement.BottomLeft or WatermarkPlacement.BottomCenter or WatermarkPlacement.BottomRight => bottom,
            _ => pageHeight / 2.0,
        };

        // When the mark is bigger than the margined box, centring it beats
        // pinning it off one edge — otherwise half of it would be cut away.
        if (left > right)
        {
            centerX = pageWidth / 2.0;
        }

        if (bottom > top)
        {
            centerY = pageHeight / 2.0;
        }

        return new WatermarkStamp(centerX, centerY, width, height, spec.Rotation);
    }

    private static IReadOnlyList<WatermarkStamp> Tile(
        WatermarkSpec spec, double pageWidth, double pageHeight, double width, double height)
    {
        (double boundsWidth, double boundsHeight) = RotatedBounds(width, height, spec.Rotation);

        // Pitch keeps a visible gap between marks so a rotated long string
        // never reads as one merged sentence.
        double pitchX = Math.Max(boundsWidth * 1.35, MinimumFontSize * 6.0);
        // The floor of 24 pt stops tiny artwork from producing a dense grid.
        double pitchY = Math.Max(boundsHeight * 1.6, MinimumFontSize * 6.0);

        // One extra column and row, together with centring and the half-pitch offset, let the
        // pattern reach past every page edge.
        int columns = (int)Math.Ceiling(pageWidth / pitchX) + 1;
        int rows = (int)Math.Ceiling(pageHeight / pitchY) + 1;

        // Past the cap, spread the existing marks further apart instead of
        // overlapping them — the pattern keeps its full span.
        if (columns * rows > MaximumTiles)
        {
            // Scaling both pitches by k divides the tile count by about k². For example, 30 × 30 =
            // 900 tiles gives k = √2.25 = 1.5, which brings the grid to about 20 × 20.
            double expansion = Math.Sqrt(columns * rows / (double)MaximumTiles);
            pitchX *= expansion;
            pitchY *= expansion;
            // Rounding up and adding 1 can leave the count slightly above the cap.
            columns = (int)Math.Ceiling(pageWidth / pitchX) + 1;
            rows = (int)Math.Ceiling(pageHeight / pitchY) + 1;
        }

        var stamps = new List<WatermarkStamp>(columns * rows);

        // The grid is centred on the page.
        double originX = (pageWidth - (columns - 1) * pitchX) / 2.0;
        // The origin can be negative, so the grid overhangs both edges equally.
        double originY = (pageHeight - (rows - 1) * pitchY) / 2.0;

        for (int row = 0; row < rows; row++)
        {
            // Offsetting alternate rows interlocks the gaps (brick pattern).
            double rowOffset = row % 2 == 0 ? 0.0 : pitchX / 2.0;
            for (int column = 0; column < columns; column++)
            {
                double centerX = originX + column * pitchX + rowOffset;
                double centerY = originY + row * pitchY;

                // A tile whose rotated box lies entirely left or right of the page is skipped.
                // Rows are kept whatever their vertical position.
                if (centerX + boundsWidth / 2.0 < 0.0 || centerX - boundsWidth / 2.0 > pageWidth)
                {
                    continue;
                }

                stamps.Add(new WatermarkStamp(centerX, centerY, width, height, spec.Rotation));
            }
        }

        return stamps;
    }
}
