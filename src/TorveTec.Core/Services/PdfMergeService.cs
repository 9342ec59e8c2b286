using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using TorveTec.Core.Tools;

namespace TorveTec.Core.Services;

/// <summary>One document to merge, with its open password when it has one.</summary>
public sealed record MergeSource(string Path, string? Password = null);

/// <summary>What a merge wrote.</summary>
public sealed record MergeResult(string OutputPath, int DocumentCount, int PageCount);

/// <summary>
/// Merges PDFs into one, in list order, with every page copied as it is.
/// </summary>
public sealed class PdfMergeService
{
    public Task<MergeResult> MergeAsync(
        IReadOnlyList<MergeSource> sources,
        string outputPath,
        IProgress<double>? progress = null,
        CancellationToken cancellationToken = default)
    {
        if (sources.Count < 2)
        {
            throw new ArgumentException("Hacen falta al menos dos documentos.", nameof(sources));
        }
        if (sources.Any(source => OutputPath.IsSamePath(outputPath, source.Path)))
        {
            throw new PdfOutputIsSourceException();
        }

        return Task.Run(() =>
        {
            using var target = new PdfDocument();
            for (var i = 0; i < sources.Count; i++)
            {
                cancellationToken.ThrowIfCancellationRequested();
                using var source = PdfSharpGate.Open(sources[i].Path, sources[i].Password ?? string.Empty, PdfDocumentOpenMode.Import);
                foreach (var page in source.Pages)
                {
                    target.AddPage(page);
                }
                progress?.Report((i + 1) / (double)(sources.Count + 1));
            }

            var pages = target.PageCount;
            PdfObjects.Save(target, outputPath, cancellationToken);
            progress?.Report(1);
            return new MergeResult(outputPath, sources.Count, pages);
        }, cancellationToken);
    }
}
