/*
 * Splits a PDF into several new files. Plan first turns the request's mode into groups of 1-based
 * page numbers. RunAsync then opens the source in Import mode through PdfSharpGate and copies each
 * group into its own document. Each document is re-encrypted like the source, written to a ".part"
 * file and moved to its final name. A failure deletes the partial file and every file already
 * written in the run. Progress is reported once per group.
 */
using System.Diagnostics;
using TorveTec.Core.Services;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using TorveTec.Core.Tools.Abstractions;

namespace TorveTec.Core.Tools;

/// <summary>
/// Divide un documento en varios archivos. Cada parte es un PDF nuevo con
/// las páginas que le tocan.
/// </summary>
public sealed class SplitTool : PdfTool<SplitRequest>
{
    public override PdfToolKind Kind => PdfToolKind.Split;

    /// <summary>
    /// Traduce una petición a la lista de partes a generar. Se separó del
    /// trabajo de disco para poder probar los criterios sin fabricar un PDF.
    /// </summary>
    public static IReadOnlyList<IReadOnlyList<int>> Plan(SplitRequest request, int pageCount)
    {
        switch (request.Mode)
        {
            case SplitMode.Ranges:
                // On a parse failure, the parser's message, or a generic one, becomes an
                // ArgumentException.
                return PageRangeParser.TryParseGroups(request.Ranges, pageCount, out var groups, out var error)
                    ? groups
                    : throw new ArgumentException(error ?? "Rangos no válidos.", nameof(request));

            case SplitMode.EveryNPages:
                // An EveryNPages of zero or less is treated as 1.
                return PageRangeParser.InChunks(pageCount, Math.Max(request.EveryNPages, 1));

            case SplitMode.SelectedPages:
                // Out-of-range numbers are dropped, duplicates removed and the rest sorted: with 6
                // pages, [5, 2, 2, 9] gives one group [2, 5]. If nothing remains, no groups are
                // returned, and RunAsync rejects that.
                var selected = request.Pages.Where(p => p >= 1 && p <= pageCount).Distinct().Order().ToList();
                return selected.Count == 0 ? Array.Empty<IReadOnlyList<int>>() : [selected];

            default: // Una página por archivo
                var result = new List<IReadOnlyList<int>>();
                // With 3 pages this yields [[1], [2], [3]].
                result.AddRange(Enumerable.Range(1, pageCount).Select(p => (IReadOnlyList<int>)new[] { p }));
                return result.AsReadOnly();
        }
    }

    protected override async Task<ToolResult> RunAsync(
        SplitRequest request, IProgress<double>? progress, CancellationToken cancellationToken)
    {
        var clock = Stopwatch.StartNew();
        return await Task.Run(() =>
        {
            using var source = PdfSharpGate.Open(request.SourcePath, request.Password, PdfDocumentOpenMode.Import);
            // Groups are planned against the real page count, known only after the source is
            // opened.
            var groups = Plan(request, source.PageCount);
            if (groups.Count == 0)
                throw new ArgumentException("No hay páginas que extraer.", nameof(request));

            Directory.CreateDirectory(request.OutputDirectory);
            var baseName = Path.GetFileNameWithoutExtension(request.SourcePath);

            var written = new List<string>(groups.Count);
            var totalPages = 0;
            long bytes = 0;

            for (var i = 0; i < groups.Count; i++)
            {
                // A single group gets "name_dividido.pdf". Several groups get
                // "name_dividido_1.pdf", "name_dividido_2.pdf" and so on, numbered from 1.
                var name = groups.Count == 1 ? baseName + "_dividido.pdf" : $"{baseName}_dividido_{i + 1}.pdf";
                var destination = UniquePath(request.OutputDirectory, name);

                var part = destination + ".part";
                try
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    using (var document = new PdfDocument())
                    {
                        foreach (var page in groups[i])
                            document.AddPage(source.Pages[page - 1]);

                        // Counts the pages actually copied, which becomes ItemCount.
                        totalPages += document.PageCount;
                        // Encrypts only if the source was encrypted and a password was given.
                        PdfObjects.Reprotect(document, source, request.Password);
                        document.Save(part);
                    }

                    // Runs after the using block, so the document is disposed before the move.
                    File.Move(part, destination, true);
                }
                catch
                {
                    TryDelete(part);
                    // Earlier parts are deleted too, so a failed run leaves no partial set behind.
                    foreach (var stale in written) TryDelete(stale);
                    throw;
                }

                written.Add(destination);
                bytes += new FileInfo(destination).Length;
                progress?.Report((i + 1) / (double)groups.Count);
            }

            return new ToolResult
            {
                Kind = Kind,
                Outputs = written,
                OutputDirectory = request.OutputDirectory,
                ItemCount = totalPages,
                SizeBytes = bytes,
                Duration = clock.Elapsed
            };
        }, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>Borra un archivo sin llegar a morir por ello.</summary>
    private static void TryDelete(string path)
    {
        // Only IOException is swallowed; other errors, such as denied access, still propagate.
        try
        {
            if (File.Exists(path)) File.Delete(path);
        }
        catch (IOException)
        {
        }
    }
}
