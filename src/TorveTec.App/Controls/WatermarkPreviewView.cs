using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using TorveTec.Core.Tools.Watermark;

namespace TorveTec.App.Controls;

/// <summary>The watermark a page card shows: what the user chose and the picture, when it is one.</summary>
public sealed record WatermarkPreview(WatermarkSpec Spec, Bitmap? Image);

/// <summary>
/// Draws a watermark over a page card exactly where <see cref="WatermarkLayout"/> puts it on the
/// page, scaled to the card.
/// </summary>
public sealed class WatermarkPreviewView : Control
{
    public static readonly StyledProperty<WatermarkPreview?> WatermarkProperty =
        AvaloniaProperty.Register<WatermarkPreviewView, WatermarkPreview?>(nameof(Watermark));

    public static readonly StyledProperty<double> PageWidthProperty =
        AvaloniaProperty.Register<WatermarkPreviewView, double>(nameof(PageWidth));

    public static readonly StyledProperty<double> PageHeightProperty =
        AvaloniaProperty.Register<WatermarkPreviewView, double>(nameof(PageHeight));

    static WatermarkPreviewView() => AffectsRender<WatermarkPreviewView>(WatermarkProperty, PageWidthProperty, PageHeightProperty);

    public WatermarkPreview? Watermark
    {
        get => GetValue(WatermarkProperty);
        set => SetValue(WatermarkProperty, value);
    }

    /// <summary>The page's width in points.</summary>
    public double PageWidth
    {
        get => GetValue(PageWidthProperty);
        set => SetValue(PageWidthProperty, value);
    }

    /// <summary>The page's height in points.</summary>
    public double PageHeight
    {
        get => GetValue(PageHeightProperty);
        set => SetValue(PageHeightProperty, value);
    }

    public override void Render(DrawingContext context)
    {
        if (Watermark is not { } preview || PageWidth <= 0 || PageHeight <= 0) return;
        var spec = preview.Spec;
        var plan = WatermarkLayout.For(spec, PageWidth, PageHeight);
        var scale = Bounds.Width / PageWidth;
        var brush = new SolidColorBrush(Color.FromRgb(spec.Red, spec.Green, spec.Blue));

        using (context.PushClip(new Rect(Bounds.Size)))
        using (context.PushOpacity(Math.Clamp(spec.Opacity, 0, 1)))
        {
            foreach (var stamp in plan.Stamps)
            {
                // PDF measures up from the bottom and turns counter-clockwise; the screen does neither.
                var centre = Matrix.CreateRotation(-stamp.Rotation * Math.PI / 180)
                    * Matrix.CreateTranslation(stamp.CenterX * scale, (PageHeight - stamp.CenterY) * scale);
                using (context.PushTransform(centre))
                {
                    var box = new Rect(-stamp.Width * scale / 2, -stamp.Height * scale / 2, stamp.Width * scale, stamp.Height * scale);
                    if (spec.Content == WatermarkContent.Image)
                    {
                        if (preview.Image is { } image) context.DrawImage(image, box);
                    }
                    else
                    {
                        var typeface = new Typeface(spec.Typeface switch
                        {
                            WatermarkTypeface.Serif => "Times New Roman, DejaVu Serif, serif",
                            WatermarkTypeface.Mono => "Courier New, DejaVu Sans Mono, monospace",
                            _ => "Arial, Helvetica, DejaVu Sans, sans-serif",
                        }, FontStyle.Normal, spec.IsBold ? FontWeight.Bold : FontWeight.Normal);
                        var text = new FormattedText(spec.Text, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                            typeface, Math.Max(plan.FontSize * scale, 0.5), brush);
                        // The layout's box spans the capitals; its bottom edge is the baseline.
                        context.DrawText(text, new Point(box.X, box.Bottom - text.Baseline));
                    }
                }
            }
        }
    }
}
