/*
 * Maps rectangles between page space and screen space for a page shown at a zoom factor and a
 * quarter-turn rotation. The mapper is an immutable value: the constructor rejects a non-positive
 * page size or zoom and snaps the rotation, and WithScale and WithRotation build new mappers
 * through the same checks. ToScreen rotates and then scales, while ToPage divides out the scale
 * and then undoes the rotation, so the two round-trip. The static fit helpers work out a zoom from
 * a viewport before any mapper exists.
 */
using TorveTec.Core.Models;

namespace TorveTec.Core.Pdf;

public readonly record struct ScreenRect(double Left, double Top, double Width, double Height)
{
    public double Right => Left + Width;
    public double Bottom => Top + Height;
}

public readonly record struct CoordinateMapper
{
    public CoordinateMapper(
        double pageWidth,
        double pageHeight,
        double scale = 1.0,
        int rotation = 0)
    {
        if (pageWidth <= 0 || pageHeight <= 0)
        {
            throw new ArgumentOutOfRangeException(
                nameof(pageWidth),
                "La página no puede medir cero.");
        }

        if (scale <= 0)
        {
            throw new ArgumentOutOfRangeException(
                nameof(scale),
                "El zoom no puede ser cero ni negativo.");
        }

        PageWidth = pageWidth;
        PageHeight = pageHeight;
        Scale = scale;
        Rotation = Normalize(rotation);
    }

    public double PageWidth { get; }
    public double PageHeight { get; }
    public double Scale { get; }
    public int Rotation { get; }

    public bool IsSideways => Rotation is 90 or 270;
    public double DisplayWidth => (IsSideways ? PageHeight : PageWidth) * Scale;
    public double DisplayHeight => (IsSideways ? PageWidth : PageHeight) * Scale;

    public ScreenRect ToScreen(PdfRect rect)
    {
        // At 90 degrees on a 600 by 800 page, a rect at left 10, top 20, 100 wide and 50 high
        // becomes x = 800 - 20 - 50 = 730 and y = 10, now 50 wide and 100 high, because a sideways
        // page swaps width and height.
        var (x, y, w, h) = Rotation switch
        {
            90 => (PageHeight - rect.Top - rect.Height, rect.Left, rect.Height, rect.Width),
            180 => (
                PageWidth - rect.Left - rect.Width,
                PageHeight - rect.Top - rect.Height,
                rect.Width,
                rect.Height),
            270 => (rect.Top, PageWidth - rect.Left - rect.Width, rect.Height, rect.Width),
            _ => (rect.Left, rect.Top, rect.Width, rect.Height)
        };

        return new ScreenRect(x * Scale, y * Scale, w * Scale, h * Scale);
    }

    public PdfRect ToPage(ScreenRect rect)
    {
        var x = rect.Left / Scale;
        var y = rect.Top / Scale;
        var w = rect.Width / Scale;
        var h = rect.Height / Scale;

        // This is the inverse of ToScreen. At scale 2, the screen rect (1460, 20, 100, 200)
        // divides to (730, 10, 50, 100), and the 90 branch returns left 10, top 20, width 100 and
        // height 50.
        return Rotation switch
        {
            90 => new PdfRect(y, PageHeight - x - w, h, w),
            180 => new PdfRect(PageWidth - x - w, PageHeight - y - h, w, h),
            270 => new PdfRect(PageWidth - y - h, x, h, w),
            _ => new PdfRect(x, y, w, h)
        };
    }

    public CoordinateMapper WithScale(double scale) =>
        new CoordinateMapper(PageWidth, PageHeight, scale, Rotation);

    public CoordinateMapper WithRotation(int rotation) =>
        new CoordinateMapper(PageWidth, PageHeight, Scale, rotation);

    public static double ScaleToFitWidth(
        double pageWidth,
        double pageHeight,
        double viewportWidth,
        int rotation = 0)
    {
        var width = Normalize(rotation) is 90 or 270 ? pageHeight : pageWidth;
        return width > 0 && viewportWidth > 0 ? viewportWidth / width : 1.0;
    }

    public static double ScaleToFitPage(
        double pageWidth,
        double pageHeight,
        double viewportWidth,
        double viewportHeight,
        int rotation = 0)
    {
        var sideways = Normalize(rotation) is 90 or 270;
        var width = sideways ? pageHeight : pageWidth;
        var height = sideways ? pageWidth : pageHeight;
        // Non-positive sizes fall back to 1.0. Otherwise the smaller ratio keeps the whole page
        // visible: a 600 by 800 page in a 1200 by 800 viewport gives min(2, 1) = 1.
        return width <= 0 || height <= 0 || viewportWidth <= 0 || viewportHeight <= 0
            ? 1.0
            : Math.Min(viewportWidth / width, viewportHeight / height);
    }

    /// <summary>
    /// Integer division truncates toward zero, and the +4 then %4 folds negative turns into range:
    /// -90 gives 270, 450 gives 90, 135 gives 90 and 45 gives 0.
    /// </summary>
    private static int Normalize(int rotation) =>
        ((rotation / 90) % 4 + 4) % 4 * 90;
}
