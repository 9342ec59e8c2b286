namespace TorveTec.Core.Services;

/// <summary>
/// Reads and writes page ranges in the syntax the app shows ("1-5, 8, 12-24"). Pages are 1-based.
/// </summary>
public static class PageRangeParser
{
    /// <summary>One group per comma-separated item, in the order typed: "1-3, 4-8" gives [1,2,3] and [4..8].</summary>
    public static bool TryParseGroups(string? text, int pageCount, out IReadOnlyList<IReadOnlyList<int>> groups, out string? error)
    {
        var result = new List<IReadOnlyList<int>>();
        groups = result;
        error = null;
        if (string.IsNullOrWhiteSpace(text))
        {
            error = "No se ha indicado ningún rango.";
            return false;
        }

        foreach (var item in text.Split([',', ';'], StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries))
        {
            if (!TryParseItem(item, pageCount, out var first, out var last))
            {
                error = $"«{item}» no es un rango válido (1-{pageCount}).";
                groups = [];
                return false;
            }
            result.Add(Enumerable.Range(first, last - first + 1).ToList());
        }

        if (result.Count == 0)
        {
            error = "No se ha indicado ningún rango.";
            return false;
        }
        return true;
    }

    /// <summary>Every page once, in ascending order.</summary>
    public static bool TryParse(string text, int pageCount, out IReadOnlyList<int> pages, out string? error)
    {
        pages = [];
        if (!TryParseGroups(text, pageCount, out var groups, out error))
        {
            return false;
        }
        pages = groups.SelectMany(group => group).Distinct().Order().ToList();
        return true;
    }

    /// <summary>Consecutive chunks of <paramref name="size"/> pages; the last one may be shorter.</summary>
    public static IReadOnlyList<IReadOnlyList<int>> InChunks(int pageCount, int size) =>
        Enumerable.Range(1, pageCount).Chunk(size).Select(chunk => (IReadOnlyList<int>)chunk).ToList();

    /// <summary>The inverse of <see cref="TryParse"/>: runs compacted, "1-3, 7".</summary>
    public static string Describe(IReadOnlyList<int> pages)
    {
        var parts = new List<string>();
        var sorted = pages.Distinct().Order().ToList();
        for (var i = 0; i < sorted.Count; i++)
        {
            var start = sorted[i];
            while (i + 1 < sorted.Count && sorted[i + 1] == sorted[i] + 1)
            {
                i++;
            }
            parts.Add(start == sorted[i] ? $"{start}" : $"{start}-{sorted[i]}");
        }
        return string.Join(", ", parts);
    }

    private static bool TryParseItem(string item, int pageCount, out int first, out int last)
    {
        // "7" is the range 7-7.
        var ends = item.Split(['-', '–'], 2, StringSplitOptions.TrimEntries);
        var ok = int.TryParse(ends[0], out first) & int.TryParse(ends[^1], out last);
        return ok && first >= 1 && first <= last && last <= pageCount;
    }
}
