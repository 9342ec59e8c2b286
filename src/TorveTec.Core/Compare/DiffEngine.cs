/*
 * Finds content changes between two documents, which reach it as word lists. Each document's words
 * are grouped into visual lines. DiffPlex then compares the lines to find the changed regions.
 * When move detection is enabled, pure deletions are paired with similar pure insertions before
 * the remaining regions are diffed word by word. Every change is converted by Build into a
 * ChangeItem with texts, rectangles, context and anchors, and the list is then sorted and
 * numbered.
 */
using DiffPlex;
using DiffPlex.Model;
using TorveTec.Core.Compare.Models;

namespace TorveTec.Core.Compare;

/// <summary>
/// Computes content differences between two compared documents: line-level before
/// word-level for real content changes, plus move recognition.
/// </summary>
public static class DiffEngine
{
    public static CompareResult Compare(
        ComparedDocument a,
        ComparedDocument b,
        CompareOptions options,
        IProgress<double>? progress = null,
        CancellationToken cancellationToken = default)
    {
        var start = DateTime.UtcNow;

        // Fast path: if the word keys match one for one by ordinal comparison, no diff runs at all
        // and the result has an empty change list.
        if (SameWords(a.Words, b.Words))
        {
            return new CompareResult
            {
                DocumentA = a,
                DocumentB = b,
                Changes = Array.Empty<ChangeItem>(),
                Options = options,
                Elapsed = DateTime.UtcNow - start,
            };
        }

        var blocksA = Blocks(a);
        var blocksB = Blocks(b);
        progress?.Report(0.1);

        var lineRegions = LineRegions(blocksA, blocksB);
        progress?.Report(0.4);

        var changes = new List<ChangeItem>();
        // Moves runs first because it appends its Moved items straight into changes, and the
        // region set it returns is what lets the word pass skip those regions.
        var moved = options.DetectMoves ? Moves(lineRegions, blocksA, blocksB, a, b, options, changes) : new HashSet<Region>();

        int done = 0;
        foreach (var region in lineRegions)
        {
            cancellationToken.ThrowIfCancellationRequested();
            if (moved.Contains(region))
            {
                continue;
            }

            WordChanges(region, blocksA, blocksB, a, b, options, changes);
            // Word-pass progress runs from 0.4 up to 0.9. For example, with 4 regions, finishing
            // the second gives 0.4 + 0.5 * 2 / 4 = 0.65. Regions skipped as moves do not report,
            // and Math.Max keeps an empty region list from dividing by zero.
            progress?.Report(0.4 + 0.5 * ++done / Math.Max(lineRegions.Count, 1));
        }

        // Changes are sorted by their position in B, and items without a B anchor (-1, pure
        // deletions) go last, ordered among themselves by their A position. Numbers are assigned
        // from 1 only after sorting.
        var ordered = changes
            .OrderBy(c => c.AnchorB >= 0 ? c.AnchorB : int.MaxValue)
            .ThenBy(c => c.AnchorA)
            .Select((c, i) => c with { Number = i + 1 })
            .ToList();

        progress?.Report(1);

        return new CompareResult
        {
            DocumentA = a,
            DocumentB = b,
            Changes = ordered,
            Options = options,
            Elapsed = DateTime.UtcNow - start,
        };
    }

    private static bool SameWords(IReadOnlyList<ComparedWord> a, IReadOnlyList<ComparedWord> b)
    {
        if (a.Count != b.Count)
        {
            return false;
        }

        for (int i = 0; i < a.Count; i++)
        {
            if (!string.Equals(a[i].Key, b[i].Key, StringComparison.Ordinal))
            {
                return false;
            }
        }

        return true;
    }

    // ---- line grouping --------------------------------------------------

    private sealed record Block(string Key, int FirstWord, int LastWord)
    {
        /// <summary>
        /// Both ends are inclusive, so FirstWord 4 and LastWord 6 give a Count of 3.
        /// </summary>
        public int Count => LastWord - FirstWord + 1;
    }

    /// <summary>
    /// Groups consecutive words into block lines: one word joins the line when it
    /// sits beside the previous one with no vertical jump — so table cells and
    /// spread-out numbers stay separate lines instead of rejoining the paragraph.
    /// </summary>
    private static List<Block> Blocks(ComparedDocument document)
    {
        var blocks = new List<Block>();
        int i = 0;
        var words = document.Words;

        while (i < words.Count)
        {
            int page = words[i].Page;
            double top = words[i].Box.Top;
            int j = i;

            // Each candidate is compared with the first word's Top, not the previous word's Top.
            // Font size 10 allows a vertical drift of 6, while very small fonts fall back to 2. A
            // word starting more than 1 unit left of its predecessor begins a new line.
            while (j + 1 < words.Count
                && words[j + 1].Page == page
                && Math.Abs(words[j + 1].Box.Top - top) <= Math.Max(words[j + 1].FontSize * 0.6, 2)
                && words[j + 1].Box.Left >= words[j].Box.Left - 1)
            {
                j++;
            }

            // Empty keys are left out of the line key. A line whose keys are all empty produces no
            // block, so its words never take part in any later diff.
            string key = string.Join(' ', Enumerable.Range(i, j - i + 1).Select(k => words[k].Key).Where(k => k.Length > 0));
            if (key.Length > 0)
            {
                blocks.Add(new Block(key, i, j));
            }

            i = j + 1;
        }

        return blocks;
    }

    // ---- regions from the line pass -------------------------------------

    /// <summary>
    /// A contiguous run of changed lines: A-side lines [StartA .. StartA+CountA)
    /// versus B-side lines [StartB .. StartB+CountB). All counts are block (line)
    /// indices, so two regions are equal exactly when they are the same change —
    /// which is what makes them usable as set keys.
    /// </summary>
    private readonly record struct Region(int StartA, int CountA, int StartB, int CountB);

    private static List<Region> LineRegions(List<Block> a, List<Block> b)
    {
        // Joining block keys with newlines makes each DiffPlex line one block, so DeleteStartA and
        // InsertStartB come back as block indices.
        var diff = new Differ().CreateLineDiffs(Join(a), Join(b), ignoreWhitespace: false);
        return diff.DiffBlocks
            .Select(block => new Region(block.DeleteStartA, block.DeleteCountA, block.InsertStartB, block.InsertCountB))
            .ToList();
    }

    private static string Join(List<Block> blocks)
        => string.Join('\n', blocks.Select(block => block.Key));

    // ---- refinement to words --------------------------------------------

    /// <summary>Diffs the words inside a changed-line region one more level down.</summary>
    private static void WordChanges(
        Region region,
        List<Block> blocksA, List<Block> blocksB,
        ComparedDocument a, ComparedDocument b,
        CompareOptions options,
        List<ChangeItem> changes)
    {
        var wordsA = WordsOf(region.StartA, region.CountA, blocksA, a);
        var wordsB = WordsOf(region.StartB, region.CountB, blocksB, b);

        // A region where one side is empty becomes a single Added or Deleted change, with no
        // word-level diff.
        if (wordsA.Count == 0 && wordsB.Count == 0)
        {
            return;
        }

        if (wordsA.Count == 0)
        {
            changes.Add(Build(ChangeKind.Added, new List<ComparedWord>(), wordsB, a, b, options));
            return;
        }

        if (wordsB.Count == 0)
        {
            changes.Add(Build(ChangeKind.Deleted, wordsA, new List<ComparedWord>(), a, b, options));
            return;
        }

        // One word key per line turns DiffPlex's line diff into a word diff, so the block indices
        // below index wordsA and wordsB directly.
        var inline = new Differ().CreateLineDiffs(
            string.Join('\n', wordsA.Select(w => w.Key)),
            string.Join('\n', wordsB.Select(w => w.Key)),
            ignoreWhitespace: false);

        foreach (var block in inline.DiffBlocks)
        {
            var removed = wordsA.GetRange(block.DeleteStartA, block.DeleteCountA);
            var inserted = wordsB.GetRange(block.InsertStartB, block.InsertCountB);
            // A block that removes and inserts words counts as Modified; otherwise it is a pure
            // deletion or a pure addition.
            var kind = removed.Count > 0
                ? (inserted.Count > 0 ? ChangeKind.Modified : ChangeKind.Deleted)
                : ChangeKind.Added;

            changes.Add(Build(kind, removed, inserted, a, b, options));
        }
    }

    /// <summary>The words covered by `count` block lines starting at `start`.</summary>
    private static List<ComparedWord> WordsOf(int start, int count, List<Block> blocks, ComparedDocument document)
    {
        var words = new List<ComparedWord>();
        // The k < blocks.Count bound keeps a region that runs past the block list from indexing
        // out of range.
        for (int k = start; k < start + count && k < blocks.Count; k++)
        {
            for (int w = blocks[k].FirstWord; w <= blocks[k].LastWord; w++)
            {
                words.Add(document.Words[w]);
            }
        }

        return words;
    }

    // ---- moves ------------------------------------------------------------

    /// <summary>
    /// Pairs a deleted span on one side with an inserted span on the other when
    /// their words match closely enough — those are the same content relocated.
    /// Returns the paired regions so the word pass leaves them alone.
    /// </summary>
    private static HashSet<Region> Moves(
        List<Region> regions,
        List<Block> blocksA, List<Block> blocksB,
        ComparedDocument a, ComparedDocument b,
        CompareOptions options,
        List<ChangeItem> changes)
    {
        var moved = new HashSet<Region>();
        // Only pure deletions and pure insertions are move candidates. A region that changes both
        // sides is always left to the word pass.
        var deleted = regions.Where(r => r.CountA > 0 && r.CountB == 0).ToList();
        var inserted = regions.Where(r => r.CountB > 0 && r.CountA == 0).ToList();

        if (deleted.Count == 0 || inserted.Count == 0)
        {
            return moved;
        }

        foreach (var del in deleted)
        {
            string deletedText = Text(del, blocksA, fromA: true);
            if (string.IsNullOrWhiteSpace(deletedText))
            {
                continue;
            }

            Region? best = null;
            // The configured threshold is the starting bar. Each accepted score then raises the
            // bar, and because the test is >=, a later candidate with an equal score replaces the
            // earlier one.
            double bestScore = options.MoveSimilarity;

            foreach (var candidate in inserted)
            {
                // Matching is greedy in deletion order, and an inserted region, once claimed, is
                // never offered to a later deletion.
                if (moved.Contains(candidate))
                {
                    continue;
                }

                double score = TextNormalizer.Similarity(deletedText, Text(candidate, blocksB, fromA: false));
                if (score >= bestScore)
                {
                    best = candidate;
                    bestScore = score;
                }
            }

            if (best is not Region hit)
            {
                continue;
            }

            moved.Add(del);
            moved.Add(hit);

            changes.Add(Build(
                ChangeKind.Moved,
                WordsOf(del.StartA, del.CountA, blocksA, a),
                WordsOf(hit.StartB, hit.CountB, blocksB, b),
                a, b, options));
        }

        return moved;
    }

    private static string Text(Region region, List<Block> blocks, bool fromA)
    {
        int start = fromA ? region.StartA : region.StartB;
        int count = fromA ? region.CountA : region.CountB;
        // Out-of-range block indices are dropped rather than causing a throw.
        return string.Join(' ', Enumerable.Range(start, count).Where(i => i < blocks.Count).Select(i => blocks[i].Key));
    }

    // ---- change assembly ---------------------------------------------------

    private static ChangeItem Build(
        ChangeKind kind,
        List<ComparedWord> removed,
        List<ComparedWord> inserted,
        ComparedDocument a,
        ComparedDocument b,
        CompareOptions options)
    {
        // Callers never pass two empty lists, so at least one of removed or inserted holds a word
        // for the anchor lookups below.
        string before = string.Join(' ', removed.Select(w => w.Text));
        string after = string.Join(' ', inserted.Select(w => w.Text));

        // showing one document at a time, a pure insertion belongs with document B.
        var anchorWords = inserted.Count > 0 ? inserted : removed;
        // Context is taken from whichever document the anchor words belong to, so their Index
        // values stay valid against that document's Words.
        var anchorDoc = inserted.Count > 0 ? b : a;

        return new ChangeItem
        {
            Kind = kind,
            TextA = before,
            TextB = after,
            RectsA = [.. removed.SelectMany(w => w.Rects())],
            RectsB = [.. inserted.SelectMany(w => w.Rects())],
            ContextBefore = Context(anchorDoc, anchorWords[0].Index, options.ContextWords, before: true),
            ContextAfter = Context(anchorDoc, anchorWords[^1].Index, options.ContextWords, before: false),
            IsNumeric = options.FlagNumbers && (TextNormalizer.HasNumberOrDate(before) || TextNormalizer.HasNumberOrDate(after)),
            AnchorA = removed.Count > 0 ? removed[0].Index : -1,
            AnchorB = inserted.Count > 0 ? inserted[0].Index : -1,
        };
    }

    private static string Context(ComparedDocument document, int index, int words, bool before)
    {
        // With index 10 and 3 words, the before context is words 7 to 9 and the after context is
        // words 11 to 13. Both ranges are clamped at the document edges, and Math.Max stops a
        // negative Take.
        int from = before ? Math.Max(0, index - words) : Math.Min(document.Words.Count, index + 1);
        int to = before ? index : Math.Min(document.Words.Count, index + 1 + words);

        return string.Join(' ', document.Words.Skip(from).Take(Math.Max(to - from, 0)).Select(w => w.Text));
    }
}
