using System.Collections.Immutable;
using System.Globalization;
using System.Runtime.CompilerServices;
using TorveTec.Core.Models;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.DocumentLayoutAnalysis.WordExtractor;
using UglyToad.PdfPig.Exceptions;
using UglyToad.PdfPig.Graphics.Colors;
using UglyToad.PdfPig.Tokens;

namespace TorveTec.Core.Pdf;

/// <summary>
/// Opens a PDF and turns it into a structural document: pages of positioned
/// images and line-accurate text blocks. Reading order is recovered by
/// clustering words into lines top to bottom, left to right.
/// </summary>
public sealed class PdfDocumentReader
{
    /// <summary>Reads page count, version and metadata without extraction.</summary>
    public PdfDocumentInfo Inspect(string path, string? password, CancellationToken cancellationToken = default)
    {
        using var document = Open(path, password);

        var file = new FileInfo(path);
        var pagesWithText = 0;

        for (var number = 1; number <= document.NumberOfPages; number++)
        {
            cancellationToken.ThrowIfCancellationRequested();
            // A page counts as having text when it has at least one glyph, even whitespace or
            // glyphs that later cleaning would drop.
            if (document.GetPage(number).Letters.Count > 0)
            {
                pagesWithText++;
            }
        }

        return new PdfDocumentInfo
        {
            FilePath = path,
            FileName = Path.GetFileName(path),
            SizeBytes = file.Exists ? file.Length : 0,
            PageCount = document.NumberOfPages,
            PdfVersion = document.Version.ToString("0.0", CultureInfo.InvariantCulture),
            IsEncrypted = document.IsEncrypted,
            PagesWithText = pagesWithText,
            Title = Clean(document.Information.Title),
            Author = Clean(document.Information.Author)
        };
    }

    /// <summary>
    /// Opens the document for page previews.
    /// The returned session owns the document.
    /// </summary>
    public PdfPreviewSession OpenPreviewSession(string path, string? password)
        => new(Open(path, password));

    /// <summary>
    /// Reads one page's words, images and shapes.
    /// Returns an empty preview for a page number out of range.
    /// </summary>
    public PagePreview ReadPreview(string path, string? password, int pageNumber)
    {
        using var document = Open(path, password);

        return pageNumber >= 1 && pageNumber <= document.NumberOfPages
            ? ReadPreviewOf(document.GetPage(pageNumber))
            : new PagePreview { Number = pageNumber };
    }

    internal static PagePreview ReadPreviewOf(Page page) => new()
    {
        Number = page.Number,
        Width = page.Width,
        Height = page.Height,
        Words = [.. WordsOf(page)],
        Images = [.. ReadImages(page)],
        Shapes = [.. ShapesOf(page)]
    };

    /// <summary>
    /// Extracts text, font information, images and rules for the given pages
    /// (all of them when <paramref name="pages"/> is empty).
    /// </summary>
    public ExtractedDocument Extract(
        string path,
        string? password,
        IReadOnlyList<int> pages,
        bool includeImages,
        bool keepTables,
        IProgress<ConversionProgress>? progress = null,
        CancellationToken cancellationToken = default)
    {
        using var document = Open(path, password);

        // Out-of-range and duplicate page numbers are dropped and the rest sorted, so cross-page
        // table joining only ever sees pages in ascending order. A list with only invalid numbers
        // yields no pages, not all pages.
        var selected = pages.Count > 0
            ? pages.Where(p => p >= 1 && p <= document.NumberOfPages).Distinct().OrderBy(p => p).ToList()
            : Enumerable.Range(1, document.NumberOfPages).ToList();

        var canvases = new List<PageContent>(selected.Count);
        var processed = 0;

        foreach (var number in selected)
        {
            cancellationToken.ThrowIfCancellationRequested();

            var page = document.GetPage(number);
            var words = WordsOf(page);
            canvases.Add(new PageContent
            {
                Number = page.Number,
                Width = page.Width,
                Height = page.Height,
                Words = words,
                Lines = BuildLines(words),
                Images = includeImages ? ReadImages(page) : [],
                Shapes = keepTables ? ShapesOf(page) : []
            });

            processed++;
            progress?.Report(new ConversionProgress
            {
                Stage = ConversionStage.Reading,
                Current = processed,
                Total = selected.Count
            });
        }

        // Running content is recognised across the pages read and kept
        // apart as document furniture.
        var filter = RunningContentFilter.Apply(canvases);

        var extracted = new List<ExtractedPage>(canvases.Count);
        foreach (var canvas in canvases)
        {
            cancellationToken.ThrowIfCancellationRequested();
            extracted.Add(Assemble(canvas, keepTables));
        }

        extracted = JoinTablesAcrossPages(extracted);

        return new ExtractedDocument
        {
            SourceFileName = Path.GetFileName(path),
            Title = Clean(document.Information.Title),
            Author = Clean(document.Information.Author),
            Pages = extracted,
            Furniture = filter
        };
    }

    /// <summary>
    /// Joins a grid that continues onto the next page into one table.
    /// Requires the current page to end in a grid and the next to open with a
    /// grid of the same number of columns, with no text above it. A repeated
    /// header row is dropped once, since PDF writers emit one at every page break.
    /// </summary>
    private static List<ExtractedPage> JoinTablesAcrossPages(List<ExtractedPage> pages)
    {
        // Joins chain: a page left with no table of its own after a join hands on to the page that
        // holds the table, so a table spanning three pages grows into the first page's table one
        // page at a time.
        var continuedFrom = new int?[pages.Count];
        for (var i = 1; i < pages.Count; i++)
        {
            var beforeIndex = pages[i - 1].Tables.Count == 0 && continuedFrom[i - 1] is { } owner ? owner : i - 1;
            var before = pages[beforeIndex];
            var after = pages[i];
            if (before.Tables.Count == 0 || after.Tables.Count == 0)
            {
                continue;
            }

            var tail = before.Tables[^1];
            var head = after.Tables[0];

            // A continued grid opens at the top of the page and has the same
            // number of columns.
            var opensAtTop = head.Top <= after.Height * 0.16;
            // Single-column grids are never joined, since a one-column match says little about
            // being the same table.
            var sameShape = head.ColumnCount == tail.ColumnCount && head.ColumnCount >= 2;

            // Text above the grid means this is a new table, not a split one, and so does text
            // below the grid it would continue.
            var noTextBefore = after.Blocks.All(block => block.Top >= head.Top);
            var endsInGrid = before.Blocks.All(block => block.Top <= tail.Bottom);

            if (!opensAtTop || !sameShape || !noTextBefore || !endsInGrid)
            {
                continue;
            }

            // A repeated header row arrives as ordinary rows.
            var rows = tail.Rows.ToList();
            var next = head.Rows.ToList();

            // Only the continuation's first row is compared with the tail's first row, and it is
            // removed at most once per join.
            if (next.Count > 0 && rows.Count > 0 && SameRow(rows[0], next[0]))
            {
                next.RemoveAt(0);
            }

            rows.AddRange(next);

            var merged = new ExtractedTable
            {
                Rows = rows,
                HasHeader = tail.HasHeader,
                HeaderRows = tail.HeaderRows,
                ColumnSpans = tail.ColumnSpans,
                Top = tail.Top,
                Bottom = tail.Bottom,
                Left = tail.Left,
                Right = tail.Right,
                ColumnWidths = tail.ColumnWidths,
                Rules = tail.Rules,
                HeaderFillArgb = tail.HeaderFillArgb
            };

            // The merged table keeps the tail's geometry, widths, rules and header settings; the
            // rows taken from the continuation page carry none of their own layout forward.
            pages[beforeIndex] = Replace(before, [.. before.Tables.Take(before.Tables.Count - 1), merged]);
            // The continuation page keeps its remaining tables and is marked
            // as flowing on from the previous one.
            pages[i] = Replace(after, [.. after.Tables.Skip(1)], flowsFromPrevious: true);
            if (pages[i].Tables.Count == 0)
            {
                continuedFrom[i] = beforeIndex;
            }
        }

        return pages;
    }

    /// <summary>True when two rows carry the same trimmed cell text, ignoring case.</summary>
    private static bool SameRow(IReadOnlyList<string> left, IReadOnlyList<string> right)
        => left.Count == right.Count
           && left.Zip(right).All(pair => string.Equals(pair.First.Trim(), pair.Second.Trim(), StringComparison.OrdinalIgnoreCase));

    private static ExtractedPage Replace(
        ExtractedPage page,
        IReadOnlyList<ExtractedTable> tables,
        bool flowsFromPrevious = false)
        => new()
        {
            Number = page.Number,
            Width = page.Width,
            Height = page.Height,
            FlowsFromPreviousPage = page.FlowsFromPreviousPage || flowsFromPrevious,
            FlowsInColumns = page.FlowsInColumns,
            Blocks = page.Blocks,
            Tables = tables,
            Images = page.Images,
            Words = page.Words
        };

    private static ExtractedPage Assemble(PageContent content, bool keepTables)
    {
        // Reordering by columns must happen before tables and paragraphs are found, since both
        // read lines in the order given here.
        var columns = ColumnLayout.TryReorder(content.Lines, out var ordered);

        var tables = keepTables
            ? TableFinder.Find(ordered).Select(table => TableRuleDetector.Describe(table, content.Shapes)).ToList()
            : [];

        // Body size is measured on the reordered lines.
        var medianSize = MedianFontSize(ordered);

        var blocks = ParagraphBuilder.Build(ordered, medianSize, content.Width);

        return new ExtractedPage
        {
            Number = content.Number,
            Width = content.Width,
            Height = content.Height,
            FlowsInColumns = columns,
            Blocks = blocks,
            Tables = tables,
            Images = content.Images,
            Words = content.Words
        };
    }

    private static List<ExtractedWord> WordsOf(Page page)
    {
        var words = new List<ExtractedWord>();
        var extractor = NearestNeighbourWordExtractor.Instance;
        foreach (var word in page.GetWords(extractor))
        {
            var text = XmlText.Clean(word.Text);
            if (string.IsNullOrWhiteSpace(text))
            {
                continue;
            }

            var box = word.BoundingBox;
            var letters = word.Letters;
            var fontName = letters.Count > 0 ? letters[0].FontName ?? string.Empty : string.Empty;
            var fontSize = letters.Count > 0 ? letters.Max(l => l.PointSize) : box.Height;
            // The word spans from the first letter's baseline start to the
            // last letter's baseline end, widened to the word box.
            var baseY = letters.Count > 0 ? letters[0].StartBaseLine.Y : box.Bottom;
            // The start is pulled left to the word box and the end pushed right, so a glyph that
            // overhangs its advance (italics, accents) stays inside the word's extent.
            var baseX = letters.Count > 0 ? Math.Min(letters[0].StartBaseLine.X, box.Left) : box.Left;
            var baseEndX = letters.Count > 0 ? Math.Max(letters[^1].EndBaseLine.X, box.Right) : box.Right;

            words.Add(new ExtractedWord
            {
                Text = text,
                X = baseX,
                Y = page.Height - baseY,
                Width = Math.Max(baseEndX - baseX, 0.1),
                Height = Math.Max(box.Height, 0.1),
                FontSize = fontSize > 0 ? fontSize : Math.Max(box.Height, 8.0),
                IsBold = fontName.Contains("bold", StringComparison.OrdinalIgnoreCase)
                         || fontName.Contains("black", StringComparison.OrdinalIgnoreCase)
                         || fontName.Contains("heavy", StringComparison.OrdinalIgnoreCase),
                IsItalic = fontName.Contains("italic", StringComparison.OrdinalIgnoreCase)
                           || fontName.Contains("oblique", StringComparison.OrdinalIgnoreCase),
                Font = KindOf(fontName),
                IsUpright = word.TextOrientation == TextOrientation.Horizontal
            });
        }

        return words;
    }

    /// <summary>
    /// A coarse serif/sans/mono split from the PDF font name.
    /// </summary>
    private static FontKind KindOf(string fontName)
    {
        if (Contains(fontName, "courier", "mono", "consol"))
        {
            return FontKind.Mono;
        }
        if (Contains(fontName, "times", "serif", "georgia", "garamond", "roman", "cambria", "book", "minion"))
        {
            return FontKind.Serif;
        }
        return FontKind.Sans;
    }

    private static bool Contains(string value, params string[] needles)
        => needles.Any(needle => value.Contains(needle, StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// Words are grouped by text orientation first: a word read down a spine
    /// must not join lines with the horizontal text beside it.
    /// </summary>
    private static List<LineInfo> BuildLines(List<ExtractedWord> words)
        => words.GroupBy(word => word.IsUpright)
            .SelectMany(group => LinesOf([.. group]))
            .OrderBy(line => line.Top)
            .ToList();

    private static List<LineInfo> LinesOf(List<ExtractedWord> words)
    {
        var lines = new List<LineInfo>();
        if (words.Count == 0)
        {
            return lines;
        }

        // Sort by baseline bucket then by x to recover reading order.
        var sorted = words.OrderBy(w => Math.Round(w.Y, 1)).ThenBy(w => w.X).ToList();

        var current = new List<ExtractedWord> { sorted[0] };
        for (var i = 1; i < sorted.Count; i++)
        {
            var w = sorted[i];
            var last = current[^1];
            // The tolerance is measured against the last word added, not the first, so a line with
            // slightly drifting baselines can chain along. At 11pt the tolerance is 4.95; below
            // about 4.4pt the 2.0 floor applies.
            var tolerance = Math.Max(2.0, last.FontSize * 0.45);

            if (Math.Abs(w.Y - last.Y) <= tolerance)
            {
                current.Add(w);
            }
            else
            {
                lines.Add(ToLine(current));
                current = [w];
            }
        }

        lines.Add(ToLine(current));
        return lines;
    }

    private static LineInfo ToLine(List<ExtractedWord> words)
    {
        var ordered = words.OrderBy(w => w.X).ToList();
        var size = ordered.Max(w => w.FontSize);
        // Gaps wider than 1.4 font sizes, with a 10pt floor, start a new segment. At 12pt a
        // horizontal gap over 16.8 splits; at 6pt the floor of 10 applies.
        var gap = Math.Max(size * 1.4, 10);

        // A wide gap splits the line into segments rather than being
        // flattened to one space.
        var segments = new List<Segment>();
        var current = new List<string> { ordered[0].Text };
        var start = ordered[0].X;
        var end = ordered[0].X + ordered[0].Width;

        for (var i = 1; i < ordered.Count; i++)
        {
            var w = ordered[i];
            if (w.X - end > gap)
            {
                segments.Add(new Segment(string.Join(" ", current), start, end));
                current = [w.Text];
                start = w.X;
            }
            else
            {
                current.Add(w.Text);
            }
            // End tracks the last word added, so the gap test always compares against the
            // immediately preceding word, not the segment's widest extent.
            end = w.X + w.Width;
        }

        segments.Add(new Segment(string.Join(" ", current), start, end));

        return new LineInfo
        {
            Text = string.Join(" ", ordered.Select(w => w.Text)),
            Top = ordered[0].Y,
            Left = ordered[0].X,
            Right = ordered[^1].X + ordered[^1].Width,
            FontSize = size,
            IsBold = ordered.All(w => w.IsBold),
            IsUpright = ordered[0].IsUpright,
            Segments = segments
        };
    }

    private static double MedianFontSize(List<LineInfo> lines)
    {
        if (lines.Count == 0)
        {
            // An empty page still needs a body size for paragraph building; 11 is used then.
            return 11;
        }
        var sizes = lines.Select(l => l.FontSize).OrderBy(s => s).ToList();
        // For an even count this takes the upper of the two middle values, e.g. sizes 9, 10, 12,
        // 14 give 12.
        return sizes[sizes.Count / 2];
    }

    private static List<ExtractedImage> ReadImages(Page page)
    {
        var images = new List<ExtractedImage>();

        foreach (var pdfImage in page.GetImages())
        {
            try
            {
                var embedded = EmbeddedImageReader.Read(pdfImage);
                if (embedded is null)
                {
                    continue;
                }

                var box = pdfImage.BoundingBox;
                images.Add(new ExtractedImage
                {
                    Bytes = embedded.Bytes,
                    Format = embedded.Format,
                    PixelWidth = pdfImage.WidthInSamples,
                    PixelHeight = pdfImage.HeightInSamples,
                    X = box.Left,
                    // Flip the Y axis: PDF origin is bottom-left, ours is top-left.
                    Top = page.Height - box.Top,
                    Width = Math.Abs(box.Width),
                    Height = Math.Abs(box.Height)
                });
            }
            catch (Exception)
            {
                // A malformed image stream should not abort the whole page.
            }
        }

        return images;
    }

    /// <summary>
    /// Collects vector artwork on the page: filled or stroked paths. Each
    /// path becomes one shape whose subpaths are its polylines. Clipping
    /// paths are not artwork.
    /// </summary>
    private static List<ExtractedShape> ShapesOf(Page page)
    {
        var shapes = new List<ExtractedShape>();

        foreach (var path in page.Paths)
        {
            // A path that is neither filled nor stroked draws nothing, so it is skipped like a
            // clipping path.
            if (path.IsClipping || (!path.IsFilled && !path.IsStroked))
            {
                continue;
            }

            var polylines = new List<IReadOnlyList<PagePoint>>();
            foreach (var subpath in path)
            {
                var points = Flatten(subpath, page.Height);
                // A subpath that collapses to a single point after de-duplication cannot be drawn
                // as a line.
                if (points.Count >= 2)
                {
                    polylines.Add(points);
                }
            }

            if (polylines.Count == 0)
            {
                continue;
            }

            shapes.Add(new ExtractedShape
            {
                Polylines = polylines,
                IsFilled = path.IsFilled,
                IsStroked = path.IsStroked,
                FillArgb = ToArgb(path.FillColor),
                StrokeArgb = ToArgb(path.StrokeColor),
                LineWidth = path.LineWidth > 0 ? path.LineWidth : 1
            });
        }

        return shapes;
    }

    /// <summary>
    /// Converts one subpath to page coordinates, flattening curves into
    /// straight segments. A closing command repeats the starting point so a
    /// path drawn <c>L L L Z</c> keeps all four of its corners.
    /// </summary>
    private static List<PagePoint> Flatten(PdfSubpath subpath, double pageHeight)
    {
        var points = new List<PagePoint>();

        void Add(PdfPoint point)
        {
            var page = new PagePoint(point.X, pageHeight - point.Y);
            // Skip a point that repeats the previous one.
            if (points.Count > 0
                && Math.Abs(points[^1].X - page.X) <= DistinctTolerance
                && Math.Abs(points[^1].Y - page.Y) <= DistinctTolerance)
            {
                return;
            }
            points.Add(page);
        }

        foreach (var command in subpath.Commands)
        {
            switch (command)
            {
                case PdfSubpath.Move move:
                    Add(move.Location);
                    break;
                case PdfSubpath.Line line:
                    Add(line.From);
                    Add(line.To);
                    break;
                case PdfSubpath.BezierCurve curve:
                    Add(curve.StartPoint);
                    foreach (var part in curve.ToLines(SamplesPerCurve))
                    {
                        Add(part.To);
                    }
                    break;
                case PdfSubpath.Close:
                    if (points.Count > 0)
                    {
                        // The start point is appended directly, bypassing the duplicate check, so
                        // a closed shape always ends on its first point.
                        points.Add(points[0]);
                    }
                    break;
            }
        }

        return points;
    }

    /// <summary>Opaque ARGB of a colour, or null when there is no colour.</summary>
    private static uint? ToArgb(IColor? color)
    {
        if (color is null)
        {
            return null;
        }

        var (r, g, b) = color.ToRGBValues();
        // Colour components are in 0..1; the clamp keeps out-of-range values from overflowing a
        // byte. 0.5 becomes 127 after truncation.
        return 0xFF00_0000u
            | ((uint)Math.Clamp(r * 255, 0, 255) << 16)
            | ((uint)Math.Clamp(g * 255, 0, 255) << 8)
            | (uint)Math.Clamp(b * 255, 0, 255);
    }

    // A Bezier curve is replaced by this many chords.
    private const int SamplesPerCurve = 8;

    // Points closer than this are the same point for drawing.
    private const double DistinctTolerance = 0.01;

    /// <summary>
    /// Opens a document without extracting anything.
    /// </summary>
    internal static UglyToad.PdfPig.PdfDocument OpenDocument(string path, string? password) => Open(path, password);

    private static UglyToad.PdfPig.PdfDocument Open(string path, string? password)
    {
        var options = new ParsingOptions
        {
            UseLenientParsing = true,
            ClipPaths = false
        };

        if (!string.IsNullOrEmpty(password))
        {
            options.Password = password;
        }

        try
        {
            return UglyToad.PdfPig.PdfDocument.Open(path, options);
        }
        catch (PdfDocumentEncryptedException)
        {
            // Password missing or wrong: both mean the user must supply (the
            // right) one, but the message differs so the UI can say so.
            throw string.IsNullOrEmpty(password)
                ? new PdfPasswordRequiredException()
                : new PdfIncorrectPasswordException();
        }
        catch (Exception exception) when (exception is not PdfConversionException and not OperationCanceledException)
        {
            throw new PdfDamagedException(exception);
        }
    }

    private static string? Clean(string? value) => string.IsNullOrWhiteSpace(value) ? null : value.Trim();
}
