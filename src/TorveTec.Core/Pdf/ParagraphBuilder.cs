using System.Text;
using System.Text.RegularExpressions;
using TorveTec.Core.Models;

namespace TorveTec.Core.Pdf;

/// <summary>
/// Gruppeert opeenvolgende lijnen met gelijke lettergrootte en vette stijl tot alinea's en herkent
/// kopregels. Tabelregels blijven ongegroepeerd zodat de Markdown-export ze als echte tabel kan
/// uitschrijven. Alles is puur positie-logica: geen woordenlijsten, geen sjablonen.
/// </summary>
internal static partial class ParagraphBuilder
{
    public static List<ExtractedBlock> Build(List<LineInfo> lines, double medianFontSize, double pageWidth)
    {
        var blocks = new List<ExtractedBlock>();
        var buffer = new List<LineInfo>();
        // These bounds include table lines. With no lines they fall back to 0 and pageWidth.
        var bodyLeft = lines.Count > 0 ? lines.Min(l => l.Left) : 0;
        var bodyRight = lines.Count > 0 ? lines.Max(l => l.Right) : pageWidth;
        var contentsLines = TableOfContentsLines(lines);
        var listItems = NumberedListLines(lines, contentsLines);

        void Flush()
        {
            if (buffer.Count == 0)
            {
                return;
            }
            // List status is judged by the first buffered line only. Contents status applies if
            // any line in the buffer is a contents line.
            var block = Compose(buffer, medianFontSize, pageWidth, bodyLeft, bodyRight, buffer.Any(contentsLines.Contains), listItems.Contains(buffer[0]));
            if (block is not null)
            {
                blocks.Add(block);
            }
            buffer.Clear();
        }

        foreach (var line in lines)
        {
            // A table line flushes the buffer, so no paragraph ever spans across a table. The
            // table line itself is never added.
            if (line.ConsumedByTable)
            {
                Flush();
                continue;
            }
            if (buffer.Count > 0 && BreaksParagraph(buffer, line))
            {
                Flush();
            }
            buffer.Add(line);
        }
        Flush();
        return blocks;
    }

    private static bool BreaksParagraph(List<LineInfo> buffer, LineInfo line)
    {
        var last = buffer[^1];
        var blockSize = buffer.Max(l => l.FontSize);

        // A vertical gap larger than 1.75 times the largest font size in the block ends the
        // paragraph. With 10 pt text, lines more than 17.5 apart are split.
        if (Math.Abs(line.Top - last.Top) > blockSize * 1.75)
        {
            return true;
        }
        // The size tolerance is 12% of the block size, but never below 0.6. At 10 pt this means a
        // change of more than 1.2 splits the block, and at 4 pt the 0.6 floor applies.
        if (Math.Abs(line.FontSize - last.FontSize) > Math.Max(blockSize * 0.12, 0.6))
        {
            return true;
        }
        if (line.IsBold != last.IsBold)
        {
            return true;
        }
        // Een label dat eindigt op een dubbele punt (“Control Point:”) staat op zichzelf: het is
        // geen afbreekstreepje en hoort niet samen te vloeien met de regel die erop volgt.
        if (IsLabel(last.Text) || IsLabel(line.Text))
        {
            return true;
        }
        // Een duidelijke inspringing (laatste regel van een alinea gevolgd door een eerste regel,
        // of omgekeerd) start een nieuw blok.
        if (Math.Abs((last.Left + last.Right) / 2 - (line.Left + line.Right) / 2) >= 6)
        {
            var bufferRight = buffer.Max(l => l.Right);
            if (last.Right < bufferRight - Math.Max(blockSize * 1.2, 8))
            {
                return true;
            }
            var bufferLeft = buffer.Min(l => l.Left);
            if (line.Left > bufferLeft + Math.Max(blockSize * 1.2, 8))
            {
                return true;
            }
        }
        // Opsommingstekens en genummerde lijstitems starten een eigen blok, zodat opsommingen
        // niet aan een voorgaande alinea worden vastgeplakt.
        return BulletPattern().IsMatch(line.Text) || NumberedHeadingPattern().IsMatch(line.Text);
    }

    private static bool IsLabel(string text)
    {
        var trimmed = text.TrimEnd();
        // Only short labels of at most 48 characters after trimming count. A long sentence ending
        // in a colon still flows on.
        return trimmed.EndsWith(':') && trimmed.Length <= 48;
    }

    /// <summary>
    /// Herkent inhoudsopgave-regels: lijnen met aaneengesloten puntenrijen en een paginanummer
    /// aan de rechterkant. Een inhoudsopgave vraagt minstens twee zulke regels op de pagina.
    /// Van die entries wordt de directe omgeving mee opgenomen (een wrapped entry op een
    /// volgende regel) mits die eveneens met een paginanummer eindigt, zodat de hele
    /// inhoudsopgave als één herkenbaar geheel in de Markdown komt.
    /// </summary>
    private static HashSet<LineInfo> TableOfContentsLines(List<LineInfo> lines)
    {
        var result = new HashSet<LineInfo>();
        var entries = Enumerable.Range(0, lines.Count)
            .Where(i => !lines[i].ConsumedByTable && TableOfContentsEntry().IsMatch(lines[i].Text))
            .ToList();
        // A single dotted-leader line is not enough; at least two are needed before anything
        // counts as contents.
        if (entries.Count < 2)
        {
            return result;
        }

        foreach (var entry in entries)
        {
            result.Add(lines[entry]);
            // This walks outward from each entry while the neighbour stays close and ends in a
            // page number. A wrapped entry is then marked as contents too, and overlapping walks
            // just re-add lines to the set.
            for (var d = entry - 1; d >= 0 && BelongsToContents(lines[d], lines[d + 1]); d--)
            {
                result.Add(lines[d]);
            }
            for (var d = entry + 1; d < lines.Count && BelongsToContents(lines[d], lines[d - 1]); d++)
            {
                result.Add(lines[d]);
            }
        }
        return result;
    }

    private static bool BelongsToContents(LineInfo line, LineInfo neighbour) =>
        !line.ConsumedByTable
        && line.IsUpright
        && Math.Abs(line.Top - neighbour.Top) <= Math.Max(neighbour.FontSize * 3, 24)
        && PageNumberEnding().IsMatch(line.Text);

    /// <summary>
    /// Herkent genummerde opsommingen: ten minste twee opeenvolgende lijnen die met een oplopend
    /// nummer beginnen (“1. Desk-based hazard review”) en geen tabelregel of inhoudsopgave-regel
    /// zijn. Zo krijgt elk lijstitem zijn eigen blok.
    /// </summary>
    private static HashSet<LineInfo> NumberedListLines(List<LineInfo> lines, HashSet<LineInfo> contents)
    {
        var result = new HashSet<LineInfo>();
        var markers = new List<(LineInfo Line, int Number)>();
        foreach (var line in lines)
        {
            if (line.ConsumedByTable || contents.Contains(line))
            {
                continue;
            }
            var match = ListMarkerPattern().Match(line.Text);
            if (match.Success)
            {
                // The parse cannot fail, because the group matches only one or two ASCII digits.
                markers.Add((line, int.Parse(match.Groups[1].Value)));
            }
        }

        for (var i = 0; i < markers.Count;)
        {
            var run = i;
            // A run needs strictly ascending numbers, each one higher than the last. For 1, 2, 3,
            // 5 the first three form a list and 5 stays alone unless a 6 follows it. A single
            // marker never counts as a list.
            while (run + 1 < markers.Count && markers[run + 1].Number == markers[run].Number + 1)
            {
                run++;
            }
            if (run > i)
            {
                for (var k = i; k <= run; k++)
                {
                    result.Add(markers[k].Line);
                }
            }
            i = run + 1;
        }
        return result;
    }

    private static ExtractedBlock? Compose(List<LineInfo> lines, double medianFontSize, double pageWidth, double bodyLeft, double bodyRight, bool insideContents, bool isListItem)
    {
        var text = Join(lines);
        if (string.IsNullOrWhiteSpace(text))
        {
            return null;
        }

        var size = lines.Max(l => l.FontSize);
        var bold = lines.All(l => l.IsBold);
        var numbered = NumberedHeadingPattern().Match(lines[0].Text);

        // Een korte alinea zonder eindpunt die duidelijk groter is dan de hoofdtekst, vet is of
        // met een nummer begint, wordt een kopregel.
        var left = lines.Min(l => l.Left);
        var right = lines.Max(l => l.Right);
        // A block counts as centred when its midpoint is within 4.5% of the page centre. It must
        // also be narrower than 68% of the page or be inset more than 12 from both body edges.
        var centered = pageWidth > 0
            && Math.Abs((left + right) / 2 - pageWidth / 2) < pageWidth * 0.045
            && ((right - left) < pageWidth * 0.68 || (left - bodyLeft) > 12 && (bodyRight - right) > 12);
        // With a median of 10, a heading needs size ≥ 11.2, or bold with size ≥ 9.8, or a leading
        // number. It also needs at most two lines, at most 160 characters and no final full stop.
        var isHeading = lines.Count <= 2
            && text.Length <= 160
            && !text.EndsWith('.')
            && (size >= medianFontSize * 1.12 || (bold && size >= medianFontSize * 0.98) || numbered.Success);
        var isTableOfContents = insideContents || TableOfContentsEntry().IsMatch(text);
        // Contents and list status override heading detection, and the Kind order below uses the
        // same precedence.
        if (isTableOfContents || isListItem)
        {
            isHeading = false;
        }

        return new ExtractedBlock
        {
            Text = text,
            Kind = isTableOfContents ? BlockKind.ContentsEntry : isListItem ? BlockKind.ListItem : isHeading ? BlockKind.Heading : BlockKind.Paragraph,
            Level = isHeading ? LevelOf(numbered, size, medianFontSize) : 0,
            FontSize = Math.Round(size, 1),
            IsBold = bold,
            IsCentered = centered,
            Top = lines.Min(l => l.Top) - size,
            Left = left,
            Right = right,
            Bottom = lines.Max(l => l.Top) + size * 0.3
        };
    }

    private static int LevelOf(Match numbered, double size, double medianFontSize)
    {
        if (numbered.Success)
        {
            // Heading depth follows the number of dots, so "2.3.1" gives 3, clamped to the range
            // 1–3.
            return Math.Clamp(numbered.Groups[1].Value.Count(c => c == '.') + 1, 1, 3);
        }
        if (size >= medianFontSize * 1.6)
        {
            return 1;
        }
        // With a median of 10, size 16 gives level 1, 12.5 gives level 2, and anything smaller
        // gives level 3.
        return size >= medianFontSize * 1.25 ? 2 : 3;
    }

    private static string Join(List<LineInfo> lines)
    {
        var builder = new StringBuilder();
        for (var i = 0; i < lines.Count; i++)
        {
            var text = lines[i].Text.Trim();
            if (i > 0)
            {
                // Een streepje aan het eind gevolgd door een kleine letter is zachte afbreking
                // (“Eco-\nnomische zone” → “Economische zone”); alles andere voegt een spatie in.
                if (builder.Length > 0 && builder[^1] == '-' && text.Length > 0 && char.IsLower(text[0]))
                {
                    // The trailing hyphen is removed with no space added. A hyphen followed by an
                    // uppercase letter or a digit is kept and a space is inserted.
                    builder.Length -= 1;
                }
                else
                {
                    builder.Append(' ');
                }
            }
            builder.Append(text);
        }
        // Collapsing runs of whitespace also turns tabs and line breaks inside line text into
        // single spaces.
        return CollapseSpaces().Replace(builder.ToString(), " ").Trim();
    }

    [GeneratedRegex(@"^\s*(?:[•▪◦·‣⁃]|[-–—]\s|o\s{2,})")]
    private static partial Regex BulletPattern();

    [GeneratedRegex(@"^\s*(\d+(?:\.\d+)*)[.)]?\s+\p{L}")]
    private static partial Regex NumberedHeadingPattern();

    [GeneratedRegex(@"(?:\.[ ]*){3,}\d+\s*$")]
    private static partial Regex TableOfContentsEntry();

    [GeneratedRegex(@"\p{L}.*?[ .]\d{1,3}\s*$")]
    private static partial Regex PageNumberEnding();

    [GeneratedRegex(@"^\s*([0-9]{1,2})[.)]?\s+\p{L}")]
    private static partial Regex ListMarkerPattern();

    [GeneratedRegex(@"\s{2,}")]
    private static partial Regex CollapseSpaces();
}
