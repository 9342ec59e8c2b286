/*
 * Builds the annotated comparison PDF: it copies document B, marks every change on it, and puts a
 * generated summary cover in front. Write runs the steps in order, and each change goes through
 * Annotate. Annotate sends deletions to Note (a comment icon) and all other kinds to Highlight
 * (quads over B's text). Both build raw annotation dictionaries and pass them to Attach. Change
 * rectangles are read as distances from the top of the page and flipped against the MediaBox
 * height, because PDF space has its origin at the bottom. The cover is painted by CoverPainter,
 * which lowers one vertical cursor and appends PDF operators into a single content string.
 */
using System.Globalization;
using System.Text;
using TorveTec.Core.Tools;
using TorveTec.Core.Tools.Watermark;
using TorveTec.Core.Compare.Models;
using TorveTec.Core.Models;
using PdfSharp.Pdf;

namespace TorveTec.Core.Compare.Reports;

/// <summary>
/// Writes a copy of the newer document with native comment annotations.
/// </summary>
public static class CompareReportPdfWriter
{
    /// <summary>
    /// Margin is in points and is shared by the note icon position, the cover cursor's start, the
    /// cover's left text edge and both ends of its rules.
    /// </summary>
    private const double Margin = 56;
    /// <summary>
    /// Colour components are DeviceRGB values from 0 to 1, written as /C arrays by Color.
    /// </summary>
    private static readonly (double Red, double Green, double Blue) AddedColor = (0.62, 0.90, 0.60);
    private static readonly (double Red, double Green, double Blue) ModifiedColor = (0.99, 0.88, 0.55);
    private static readonly (double Red, double Green, double Blue) MovedColor = (0.72, 0.85, 0.97);
    private static readonly (double Red, double Green, double Blue) DeletedColor = (0.95, 0.55, 0.52);

    /// <summary>
    /// Cancellation is checked before each change and again after saving. A cancelled run therefore
    /// never leaves a file at outputPath and never replaces an existing one there.
    /// </summary>
    public static void Write(
        CompareReportInfo info,
        string outputPath,
        string? passwordB = null,
        CancellationToken cancellationToken = default)
    {
        var result = info.Result;
        // Import mode with the pages copied opens B with its user password too; modifying it in
        // place would need the owner password.
        using var source = PdfSharpGate.Open(result.DocumentB.Path, passwordB ?? string.Empty, PdfSharp.Pdf.IO.PdfDocumentOpenMode.Import);
        // The annotations and the cover go into this copy. The source stays open because Reprotect
        // needs it after every edit is done.
        using var document = PdfObjects.CopyOf(source);
        foreach (var change in result.Changes)
        {
            cancellationToken.ThrowIfCancellationRequested();
            Annotate(document, info, change);
        }
        // The cover is added after the annotations so that the 1-based page numbers on each change
        // still match document.Pages. Cover moves its page to index 0, and every later page index
        // would shift by one if it ran first.
        Cover(document, info);
        PdfObjects.Reprotect(document, source, passwordB ?? string.Empty);

        // A bare file name gives an empty directory, so nothing is created and the file lands in
        // the current directory.
        var directory = Path.GetDirectoryName(outputPath);
        if (!string.IsNullOrEmpty(directory))
        {
            Directory.CreateDirectory(directory);
        }

        // Saving straight over the final path would leave a truncated PDF
        // behind whenever the run is cancelled: the file exists until the
        // last byte reaches disk. Checking the token once more closes the
        // gap where a cancellation arrives during the actual write.
        var partial = outputPath + ".part";
        try
        {
            document.Save(partial);
            cancellationToken.ThrowIfCancellationRequested();
            // With overwrite set, a report already at outputPath is replaced only once the new one
            // is fully on disk.
            File.Move(partial, outputPath, overwrite: true);
        }
        catch
        {
            // Any failure, including the cancellation just above, removes the partial file, and
            // the bare throw keeps the original exception.
            PdfObjects.TryDelete(partial);
            throw;
        }
    }

    /// <summary>
    /// Deletions get a comment note; every other change highlights the
    /// revised text on each page of the newer document that it touches.
    /// </summary>
    private static void Annotate(PdfDocument document, CompareReportInfo info, ChangeItem change)
    {
        if (change.Kind == ChangeKind.Deleted)
        {
            Note(document, info, change);
            return;
        }

        var color = change.Kind switch
        {
            ChangeKind.Added => AddedColor,
            ChangeKind.Modified => ModifiedColor,
            _ => MovedColor
        };
        // Grouping gives one highlight annotation per page. For example, rectangles on pages 2, 2
        // and 3 yield two annotations, the first carrying both page-2 quads. Rectangles on pages
        // outside B are skipped.
        foreach (var rects in change.RectsB.GroupBy(rect => rect.Page))
        {
            var page = PageOrNull(document, rects.Key);
            if (page is not null)
            {
                // Each page's annotation carries the same comment text, so the change reads the
                // same wherever it is clicked.
                Highlight(document, page, rects.Select(r => r.Box).ToList(), color, Contents(info, change), info);
            }
        }
    }

    /// <summary>
    /// Draws the highlight directly instead of through PDFsharp's
    /// AnnotationFactory: PDFsharp only accepts its own invented colour
    /// spaces there, while the revised annotation carries a plain DeviceRGB.
    /// </summary>
    private static void Highlight(
        PdfDocument document, PdfPage page, IReadOnlyList<PdfRect> rects,
        (double Red, double Green, double Blue) color, string contents, CompareReportInfo info)
    {
        if (rects.Count == 0)
        {
            return;
        }

        // Abs keeps the height positive even when the MediaBox corners are stored in reverse
        // order.
        var height = Math.Abs(page.MediaBox.Height);
        var quad = new PdfArray(document);
        // The bounding box starts from the first rectangle and grows with each union. Uniting the
        // first rectangle with itself again changes nothing.
        var box = rects[0];
        foreach (var rect in rects)
        {
            box = PdfRect.Union(box, rect);
            // Each rectangle adds eight numbers in the order upper-left, upper-right, lower-left,
            // lower-right. For example, on an 842-point page, Left 72, Top 100, Right 200, Bottom
            // 112 becomes 72 742 200 742 72 730 200 730.
            double top = height - rect.Top;
            double bottom = height - rect.Bottom;
            foreach (double value in new double[] { rect.Left, top, rect.Right, top, rect.Left, bottom, rect.Right, bottom })
            {
                // Rounding to three decimals keeps the written numbers short without visible loss.
                quad.Elements.Add(new PdfReal(Math.Round(value, 3)));
            }
        }

        var annotation = new PdfDictionary(document);
        annotation.Elements["/Type"] = new PdfName("/Annot");
        annotation.Elements["/Subtype"] = new PdfName("/Highlight");
        annotation.Elements["/Rect"] = Rect(document, box, height);
        annotation.Elements["/QuadPoints"] = quad;
        annotation.Elements["/C"] = Color(document, color);
        // An opacity of 0.45 keeps the text under the highlight readable.
        annotation.Elements["/CA"] = new PdfReal(0.45);
        annotation.Elements["/T"] = new PdfString(info.ProductName);
        annotation.Elements["/Contents"] = new PdfString(contents, PdfStringEncoding.Unicode);
        annotation.Elements["/F"] = new PdfInteger(4); // Print
        // The /M entry uses the PDF date form "D:" followed by 14 digits, with no time-zone
        // suffix.
        annotation.Elements["/M"] = new PdfString(Stamp(info.GeneratedAt));
        Attach(document, page, annotation);
    }

    /// <summary>
    /// A real comment annotation: the change stays queryable in any PDF
    /// reader, with its type, the old and new texts and both locations.
    /// Deletions leave no trace of the removed text on the page itself and
    /// would otherwise be invisible in the annotated document, so they get
    /// a comment anchored on the first remaining page of the zone.
    /// </summary>
    private static void Note(PdfDocument document, CompareReportInfo info, ChangeItem change)
    {
        // FirstPageA is a page of document A and is clamped to B's page count. A deletion on A's
        // page 9 with a 7-page B lands on page 7, and 0 or less falls back to page 1. If B has no
        // pages at all, PageOrNull returns null and no note is added.
        var pageNumber = change.FirstPageA > 0 ? Math.Min(change.FirstPageA, document.PageCount) : 1;
        var page = PageOrNull(document, pageNumber);
        if (page is null)
        {
            return;
        }

        double width = Math.Abs(page.MediaBox.Width);
        double height = Math.Abs(page.MediaBox.Height);
        var annotation = new PdfDictionary(document);
        annotation.Elements["/Type"] = new PdfName("/Annot");
        annotation.Elements["/Subtype"] = new PdfName("/Text");
        annotation.Elements["/Name"] = new PdfName("/Comment");
        // The icon box is 20 points square near the top-right corner. On a 595 by 842 page it
        // spans x 559 to 579 and y 786 to 806.
        annotation.Elements["/Rect"] = new PdfArray(document,
        [
            new PdfReal(Math.Round(width - 36, 3)),
            new PdfReal(Math.Round(height - Margin, 3)),
            new PdfReal(Math.Round(width - 16, 3)),
            new PdfReal(Math.Round(height - 36, 3))
        ]);
        annotation.Elements["/C"] = Color(document, DeletedColor);
        annotation.Elements["/T"] = new PdfString(info.ProductName);
        annotation.Elements["/Contents"] = new PdfString(Contents(info, change), PdfStringEncoding.Unicode);
        annotation.Elements["/F"] = new PdfInteger(4); // Print
        annotation.Elements["/M"] = new PdfString(Stamp(info.GeneratedAt));
        Attach(document, page, annotation);
    }

    private static string Contents(CompareReportInfo info, ChangeItem change)
    {
        var texts = info.Texts;
        // The head is the change number and its localized kind, e.g. "3. " plus the label. Quoted
        // texts are wrapped in guillemets.
        var head = $"{change.Number}. {texts.Of(change.Kind)}";
        // Any kind other than Added, Deleted or Modified takes the last branch, which quotes B's
        // text and gives both page locations.
        return change.Kind switch
        {
            ChangeKind.Added => head + "\n«" + change.TextB + "»",
            ChangeKind.Deleted => head + $"\n«{change.TextA}»\n{texts.PageA} {change.FirstPageA}",
            ChangeKind.Modified => head + $"\n«{change.TextA}»\n→ «{change.TextB}»",
            _ => head + $"\n«{change.TextB}»\n{texts.PageA} {change.FirstPageA} → {texts.PageB} {change.FirstPageB}"
        };
    }

    /// <summary>
    /// Converts a top-based box into PDF's lower-left/upper-right form: y1 is the page height minus
    /// Bottom, and y2 is the page height minus Top.
    /// </summary>
    private static PdfArray Rect(PdfDocument document, PdfRect box, double pageHeight)
    {
        return new PdfArray(document, new PdfItem[]
        {
            new PdfReal(Math.Round(box.Left, 3)),
            new PdfReal(Math.Round(pageHeight - box.Bottom, 3)),
            new PdfReal(Math.Round(box.Right, 3)),
            new PdfReal(Math.Round(pageHeight - box.Top, 3))
        });
    }

    private static PdfArray Color(PdfDocument document, (double Red, double Green, double Blue) color)
    {
        return new PdfArray(document,
        [
            new PdfReal(Math.Round(color.Red, 3)),
            new PdfReal(Math.Round(color.Green, 3)),
            new PdfReal(Math.Round(color.Blue, 3))
        ]);
    }

    private static string Stamp(DateTime moment)
    {
        return "D:" + moment.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Page numbers are 1-based. Zero, negative or too-large numbers return null instead of
    /// throwing.
    /// </summary>
    private static PdfPage? PageOrNull(PdfDocument document, int number)
    {
        return number >= 1 && number <= document.PageCount ? document.Pages[number - 1] : null;
    }

    private static void Attach(PdfDocument document, PdfPage page, PdfDictionary annotation)
    {
        // Registering the dictionary through Internals makes the document write
        // it and assign a reference number before the xref table is built.
        document.Internals.AddObject(annotation);
        // An existing /Annots array is extended, so annotations already in B stay in place. A new
        // array is created only when the page has none.
        var annots = page.Elements.GetArray("/Annots");
        if (annots is null)
        {
            annots = new PdfArray(document);
            page.Elements["/Annots"] = annots;
        }
        annots.Elements.Add(annotation.Reference);
    }

    private static void Cover(PdfDocument document, CompareReportInfo info)
    {
        // The cover takes its size from B's first page, or falls back to 595 by 842 points (A4)
        // when the copy has no pages.
        var source = document.PageCount > 0 ? document.Pages[0] : null;
        double width = source is not null ? Math.Abs(source.MediaBox.Width) : 595;
        double height = source is not null ? Math.Abs(source.MediaBox.Height) : 842;
        var page = document.AddPage();
        page.Elements["/MediaBox"] = new PdfArray(document,
        [
            new PdfReal(0), new PdfReal(0),
            new PdfReal(Math.Round(width, 3)), new PdfReal(Math.Round(height, 3))
        ]);

        // Only the helvetica faces are used, so the page never depends on the
        // host's font library and the text is the plain WinAnsi run the base
        // fonts support without an embedding step.
        var resources = PdfObjects.Dictionary(document, page.Elements, "/Resources");
        // The names Register returns are what CoverPainter writes after the slash in its Tf
        // operators.
        var font = PdfObjects.Register(document, resources, "/Font", "DravonixCmpF", PdfObjects.Base14Font(document, "Helvetica"));
        var bold = PdfObjects.Register(document, resources, "/Font", "DravonixCmpB", PdfObjects.Base14Font(document, "Helvetica-Bold"));

        var painter = new CoverPainter(width, height, font, bold);
        Paint(painter, info);
        var stream = PdfObjects.Stream(document, painter.Build());
        page.Elements["/Contents"] = stream.Reference;

        // AddPage appends at the end, and this moves the cover to the front after the annotation
        // pass has finished using the original page indices.
        document.Pages.MovePage(document.PageCount - 1, 0);
    }

    /// <summary>
    /// Call order is the layout: each call lowers the shared cursor, so reordering the calls
    /// reorders the page from top to bottom.
    /// </summary>
    private static void Paint(CoverPainter page, CompareReportInfo info)
    {
        var texts = info.Texts;
        var result = info.Result;

        page.Label(info.ProductName);
        page.Title(texts.Title);
        page.Subtitle(texts.Subtitle);
        page.Gap(10);

        page.Field(texts.Original, $"{info.FileNameA} · {result.DocumentA.PageCount} {texts.Pages.ToLowerInvariant()}");
        page.Field(texts.New, $"{info.FileNameB} · {result.DocumentB.PageCount} {texts.Pages.ToLowerInvariant()}");
        page.Field(texts.Date, info.GeneratedAt.ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture));
        if (!string.IsNullOrWhiteSpace(info.OptionsSummary))
        {
            page.Field(texts.Options, info.OptionsSummary);
        }
        page.Gap(14);

        // Identical documents get a bold sentence instead of the count table, pages list and
        // closing note.
        if (result.AreIdentical)
        {
            page.Paragraph(texts.Identical, bold: true);
            return;
        }

        page.Row(texts.TypeOfChange, texts.Total, header: true);
        page.Row(texts.Deleted, result.Deleted.ToString(CultureInfo.InvariantCulture));
        page.Row(texts.Added, result.Added.ToString(CultureInfo.InvariantCulture));
        page.Row(texts.Modified, result.Modified.ToString(CultureInfo.InvariantCulture));
        page.Row(texts.Moved, result.Moved.ToString(CultureInfo.InvariantCulture));
        page.Row(texts.TotalChanges, result.Total.ToString(CultureInfo.InvariantCulture), total: true);
        page.Gap(16);
        page.Field(texts.Pages, texts.PagesAffected + ": " + string.Join(", ", result.PagesAffected));
        if (result.NumericChanges > 0)
        {
            // The empty label makes Field draw only the value, so this line reads as a
            // continuation of the pages field.
            page.Field(string.Empty, $"{result.NumericChanges} {texts.NumericChanges}");
        }
        page.Gap(16);
        page.Paragraph(texts.Note);
    }

    /// <summary>
    /// Lays out the cover in PDF space, illustration gallery style: a spaced
    /// small label, a large light title and widely spaced rows of small text.
    /// Four regular/bold faces at separate sizes would not visually unify, so
    /// the rhythm comes from tracking, generous gaps and hairlines instead.
    /// </summary>
    private sealed class CoverPainter
    {
        private readonly double _width;
        private readonly string _regularFont;
        private readonly string _boldFont;
        private readonly StringBuilder _operators;
        private double _y;

        public CoverPainter(double width, double height, string regularFont, string boldFont)
        {
            _width = width;
            _regularFont = regularFont;
            _boldFont = boldFont;
            _operators = new StringBuilder();
            // The cursor starts one margin below the top edge, as the baseline of the first line,
            // and only ever decreases.
            _y = height - Margin;
        }

        private double Usable => _width - 2 * Margin;

        public void Label(string text) => Write(text, 8, bold: false, gray: 0.55, after: 14, tracking: true);

        public void Title(string text) => Write(text, 20, bold: true, gray: 0.10, after: 6);

        public void Subtitle(string text) => Write(text, 10.5, bold: false, gray: 0.40, after: 10);

        public void Gap(double points) => _y -= points;

        public void Field(string label, string value)
        {
            double size = 9.5;
            if (!string.IsNullOrEmpty(label))
            {
                Text(label.ToUpperInvariant(), Margin, _y, 7.5, bold: false, gray: 0.55);
            }
            // Values start at a fixed x of 142 and wrap to the right margin. Each wrapped line
            // lowers the cursor by size plus 3 (12.5), and the field ends with 4 more. The label
            // is drawn only beside the first line.
            double left = 142;
            foreach (string line in Wrap(value, size, bold: false, _width - Margin - left))
            {
                Text(line, left, _y, size, bold: false, gray: 0.15);
                _y -= size + 3;
            }
            _y -= 4;
        }

        public void Row(string label, string value, bool header = false, bool total = false)
        {
            double size = header ? 7.5 : 10.0;
            double gray = header ? 0.55 : 0.10;
            Text(header ? label.ToUpperInvariant() : label, Margin, _y, size, bold: total, gray: gray);
            string printed = header ? value.ToUpperInvariant() : value;
            // The measured em width times the font size right-aligns the value. For example, a
            // 20-point-wide value on a 595-point page starts at 595 − 56 − 20 = 519.
            double measured = Base14Text.MeasureEm(printed, WatermarkTypeface.Sans, total) * size;
            Text(printed, _width - Margin - measured, _y, size, bold: total, gray: gray);
            _y -= size + 7;
            if (header || total)
            {
                // The header gets a light rule (gray 0.6) and the total row a darker one (gray
                // 0.25).
                Rule(total ? 0.25 : 0.6);
            }
        }

        public void Paragraph(string text, bool bold = false)
        {
            foreach (string line in Wrap(text, 9, bold, Usable))
            {
                Text(line, Margin, _y, 9, bold: bold, gray: 0.3);
                _y -= 13;
            }
        }

        public string Build() => _operators.ToString();

        private void Write(string text, double size, bool bold, double gray, double after, bool tracking = false)
        {
            Text(text, Margin, _y, size, bold, gray, tracking);
            _y -= size + after;
        }

        private void Rule(double gray)
        {
            // The line sits 10 points above the already-lowered cursor. After a header row, which
            // drops the cursor by 14.5, it falls 4.5 points below that row's baseline.
            _operators
                .Append(PdfObjects.FormatNumber(gray)).Append(" G 0.5 w ")
                .Append(PdfObjects.FormatNumber(Margin)).Append(' ').Append(PdfObjects.FormatNumber(_y + 10)).Append(" m ")
                .Append(PdfObjects.FormatNumber(_width - Margin)).Append(' ').Append(PdfObjects.FormatNumber(_y + 10)).Append(" l S\n");
        }

        private void Text(string text, double x, double y, double size, bool bold, double gray, bool tracking = false)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            // Latin-1 maps each byte to the character with the same code, so the literal's bytes
            // survive unchanged inside the operator string.
            string literal = Encoding.Latin1.GetString(Base14Text.Literal(text));
            _operators
                .Append("BT ").Append(PdfObjects.FormatNumber(gray)).Append(" g /")
                .Append(bold ? _boldFont : _regularFont).Append(' ').Append(PdfObjects.FormatNumber(size)).Append(" Tf ");
            // Character spacing is text state that the next BT keeps, so every text sets its own:
            // the tracked label's spacing would otherwise run on into untracked text.
            _operators.Append(tracking ? "1.2 Tc " : "0 Tc ");
            // Tm sets an absolute position, so each text run is placed independently of whatever
            // was drawn before it.
            _operators
                .Append("1 0 0 1 ").Append(PdfObjects.FormatNumber(x)).Append(' ').Append(PdfObjects.FormatNumber(y))
                .Append(" Tm ").Append(literal).Append(" Tj ET\n");
        }

        /// <summary>
        /// Wrapping is greedy. A single word wider than the space is still placed on its own line,
        /// because a break happens only once the line already holds a word. Repeated spaces
        /// collapse, and blank input yields no lines.
        /// </summary>
        private static IEnumerable<string> Wrap(string text, double size, bool bold, double available)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                yield break;
            }
            var typeface = WatermarkTypeface.Sans;
            var line = new StringBuilder();
            foreach (string word in text.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                string candidate = line.Length == 0 ? word : line + " " + word;
                if (Base14Text.MeasureEm(candidate, typeface, bold) * size > available && line.Length > 0)
                {
                    yield return line.ToString();
                    line.Clear().Append(word);
                }
                else
                {
                    line.Clear().Append(candidate);
                }
            }
            if (line.Length > 0)
            {
                yield return line.ToString();
            }
        }
    }
}
