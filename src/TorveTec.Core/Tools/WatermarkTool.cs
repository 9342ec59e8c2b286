using System.Diagnostics;
using System.Text;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using TorveTec.Core.Tools.Abstractions;
using TorveTec.Core.Tools.Watermark;

namespace TorveTec.Core.Tools;

/// <summary>
/// Estampa una marca de agua, texto o imagen, en las páginas elegidas y guarda una copia. Un origen
/// protegido sale con la misma contraseña y los mismos permisos; las restricciones sin contraseña
/// de apertura no se conservan.
/// </summary>
public sealed class WatermarkTool : PdfTool<WatermarkRequest>
{
    public override PdfToolKind Kind => PdfToolKind.Watermark;

    protected override async Task<ToolResult> RunAsync(
        WatermarkRequest request, IProgress<double>? progress, CancellationToken cancellationToken)
    {
        var clock = Stopwatch.StartNew();
        return await Task.Run(() =>
        {
            using var source = PdfSharpGate.Open(request.SourcePath, request.Password ?? string.Empty, PdfDocumentOpenMode.Import);
            using var target = PdfObjects.CopyOf(source);
            // Pages are 1-based; an empty list stamps every page.
            var pages = request.Pages.Count > 0
                ? request.Pages.Where(p => p >= 1 && p <= target.PageCount).Distinct().Order().ToList()
                : Enumerable.Range(1, target.PageCount).ToList();

            var spec = request.Watermark;
            var artwork = new Dictionary<string, PdfDictionary>();
            for (var i = 0; i < pages.Count; i++)
            {
                cancellationToken.ThrowIfCancellationRequested();
                Stamp(target, target.Pages[pages[i] - 1], spec, request.Layer, artwork);
                progress?.Report((i + 1) / (double)(pages.Count + 1));
            }

            PdfObjects.Reprotect(target, source, request.Password ?? string.Empty);
            PdfObjects.Save(target, request.OutputPath, cancellationToken);
            progress?.Report(1.0);

            return new ToolResult
            {
                Kind = Kind,
                Outputs = [request.OutputPath],
                OutputDirectory = Path.GetDirectoryName(request.OutputPath),
                ItemCount = pages.Count,
                SizeBytes = new FileInfo(request.OutputPath).Length,
                Duration = clock.Elapsed
            };
        }, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Adds one content stream with every stamp of the page's plan: over the content (appended, the
    /// page's own content wrapped in q/Q) or behind it (prepended).
    /// </summary>
    private static void Stamp(PdfDocument document, PdfPage page, WatermarkSpec spec, WatermarkLayer layer, Dictionary<string, PdfDictionary> artwork)
    {
        var box = page.MediaBox;
        var plan = WatermarkLayout.For(spec, box.Width, box.Height);
        if (plan.Stamps.Count == 0) return;

        var resources = PdfObjects.Dictionary(document, page.Elements, "/Resources");
        var state = PdfObjects.Register(document, resources, "/ExtGState", "DravonixWmGs", Shared(artwork, "gs", () => Opacity(document, spec.Opacity)));
        var isText = spec.Content == WatermarkContent.Text;
        var name = isText
            ? PdfObjects.Register(document, resources, "/Font", "DravonixWmF", Shared(artwork, "font", () => PdfObjects.Base14Font(document, FontName(spec))))
            : PdfObjects.Register(document, resources, "/XObject", "DravonixWmIm", Shared(artwork, "image", () => Image(document, spec.Image!)));

        var n = PdfObjects.FormatNumber;
        var operators = new StringBuilder("q /").Append(state).Append(" gs ");
        operators.Append(n(spec.Red / 255.0)).Append(' ').Append(n(spec.Green / 255.0)).Append(' ').Append(n(spec.Blue / 255.0)).Append(" rg\n");
        foreach (var stamp in plan.Stamps)
        {
            // Translate to the stamp's centre and rotate counter-clockwise, as PDF angles run.
            var radians = stamp.Rotation * Math.PI / 180.0;
            var (cos, sin) = (Math.Cos(radians), Math.Sin(radians));
            operators.Append("q ").Append(n(cos)).Append(' ').Append(n(sin)).Append(' ').Append(n(-sin)).Append(' ').Append(n(cos)).Append(' ')
                .Append(n(box.X1 + stamp.CenterX)).Append(' ').Append(n(box.Y1 + stamp.CenterY)).Append(" cm ");
            if (isText)
            {
                operators.Append("BT /").Append(name).Append(' ').Append(n(plan.FontSize)).Append(" Tf ")
                    .Append(n(-stamp.Width / 2)).Append(' ').Append(n(-stamp.Height / 2)).Append(" Td ")
                    .Append(Encoding.Latin1.GetString(Base14Text.Literal(spec.Text))).Append(" Tj ET Q\n");
            }
            else
            {
                operators.Append(n(stamp.Width)).Append(" 0 0 ").Append(n(stamp.Height)).Append(' ')
                    .Append(n(-stamp.Width / 2)).Append(' ').Append(n(-stamp.Height / 2)).Append(" cm /").Append(name).Append(" Do Q\n");
            }
        }
        operators.Append("Q\n");

        var stream = Encoding.Latin1.GetBytes(operators.ToString());
        if (layer == WatermarkLayer.BehindContent)
        {
            page.Contents.PrependContent().CreateStream(stream);
        }
        else
        {
            page.Contents.PrependContent().CreateStream("q\n"u8.ToArray());
            page.Contents.AppendContent().CreateStream([.. "Q\n"u8, .. stream]);
        }
    }

    /// <summary>One font, graphics state or image object for the whole document.</summary>
    private static PdfDictionary Shared(Dictionary<string, PdfDictionary> artwork, string key, Func<PdfDictionary> create)
    {
        if (!artwork.TryGetValue(key, out var value))
        {
            artwork[key] = value = create();
        }
        return value;
    }

    private static string FontName(WatermarkSpec spec) => (spec.Typeface, spec.IsBold) switch
    {
        (WatermarkTypeface.Serif, true) => "Times-Bold",
        (WatermarkTypeface.Serif, false) => "Times-Roman",
        (WatermarkTypeface.Mono, true) => "Courier-Bold",
        (WatermarkTypeface.Mono, false) => "Courier",
        (_, true) => "Helvetica-Bold",
        _ => "Helvetica",
    };

    private static PdfDictionary Opacity(PdfDocument document, double opacity)
    {
        var state = new PdfDictionary(document);
        state.Elements["/Type"] = new PdfName("/ExtGState");
        state.Elements["/ca"] = new PdfReal(Math.Clamp(opacity, 0, 1));
        state.Elements["/CA"] = new PdfReal(Math.Clamp(opacity, 0, 1));
        document.Internals.AddObject(state);
        return state;
    }

    /// <summary>The picture as an RGB image with its alpha channel as a soft mask; rows run top first, as PDF expects.</summary>
    private static PdfDictionary Image(PdfDocument document, WatermarkImage image)
    {
        var pixels = image.Width * image.Height;
        var rgb = new byte[pixels * 3];
        var alpha = new byte[pixels];
        for (var i = 0; i < pixels; i++)
        {
            rgb[i * 3] = image.Rgba[i * 4];
            rgb[i * 3 + 1] = image.Rgba[i * 4 + 1];
            rgb[i * 3 + 2] = image.Rgba[i * 4 + 2];
            alpha[i] = image.Rgba[i * 4 + 3];
        }

        var mask = Picture(document, image, "/DeviceGray", alpha);
        var picture = Picture(document, image, "/DeviceRGB", rgb);
        picture.Elements["/SMask"] = mask.Reference;
        return picture;
    }

    private static PdfDictionary Picture(PdfDocument document, WatermarkImage image, string colorSpace, byte[] samples)
    {
        var picture = new PdfDictionary(document);
        picture.Elements["/Type"] = new PdfName("/XObject");
        picture.Elements["/Subtype"] = new PdfName("/Image");
        picture.Elements["/Width"] = new PdfInteger(image.Width);
        picture.Elements["/Height"] = new PdfInteger(image.Height);
        picture.Elements["/ColorSpace"] = new PdfName(colorSpace);
        picture.Elements["/BitsPerComponent"] = new PdfInteger(8);
        picture.Elements["/Filter"] = new PdfName("/FlateDecode");
        picture.CreateStream(PdfObjects.Deflate(samples));
        document.Internals.AddObject(picture);
        return picture;
    }
}
