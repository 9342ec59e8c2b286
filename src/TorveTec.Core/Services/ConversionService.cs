using System.Diagnostics;
using TorveTec.Core.Models;
using TorveTec.Core.Pdf;
using TorveTec.Core.Tools;
using TorveTec.Core.Writers;

namespace TorveTec.Core.Services;

/// <summary>What to convert, into what and where.</summary>
public sealed record ConversionRequest
{
    public required string SourcePath { get; init; }
    public string? Password { get; init; }
    public required OutputFormat Format { get; init; }
    public required string OutputPath { get; init; }
    /// <summary>1-based pages to convert; empty converts them all.</summary>
    public IReadOnlyList<int> Pages { get; init; } = [];
    public bool IncludeImages { get; init; } = true;
    public bool KeepTables { get; init; } = true;
    public ExcelSheets ExcelSheets { get; init; }
}

/// <summary>What a finished conversion produced.</summary>
public sealed record ConversionResult(string OutputPath, ExtractedDocument Document, TimeSpan Elapsed)
{
    public int PagesWithTables => Document.Pages.Count(page => page.Tables.Count > 0);
}

/// <summary>
/// Converts a PDF: reads the chosen pages, checks there is text, writes them in the chosen format
/// and reports each stage. A cancelled or failed run leaves no file behind.
/// </summary>
public sealed class ConversionService
{
    private readonly PdfDocumentReader _reader = new();

    /// <summary>The writer for each output format.</summary>
    public static IDocumentWriter WriterFor(OutputFormat format) => format switch
    {
        OutputFormat.Word => new WordDocumentWriter(),
        OutputFormat.Excel => new ExcelDocumentWriter(),
        OutputFormat.PowerPoint => new PowerPointDocumentWriter(),
        OutputFormat.Html => new HtmlDocumentWriter(),
        _ => new TextDocumentWriter(),
    };

    public Task<ConversionResult> ConvertAsync(
        ConversionRequest request,
        IProgress<ConversionProgress>? progress = null,
        CancellationToken cancellationToken = default)
    {
        // Checked before Task.Run, so this error is thrown straight from ConvertAsync instead of
        // through the returned task.
        if (OutputPath.IsSamePath(request.OutputPath, request.SourcePath))
        {
            throw new PdfOutputIsSourceException();
        }

        return Task.Run(() =>
        {
            var clock = Stopwatch.StartNew();
            var document = _reader.Extract(request.SourcePath, request.Password, request.Pages,
                request.IncludeImages, request.KeepTables, progress, cancellationToken);
            // Runs before any file is created, so a document with no text leaves nothing behind.
            if (request.Format.RequiresText() && !document.Pages.Any(page => page.HasText))
            {
                throw new PdfNoTextException(document.Pages.Count);
            }

            // Writing to a side file and then moving it means a partial result never replaces a
            // file already at the output path.
            var part = request.OutputPath + ".part";
            try
            {
                // The stream must be closed before the move, because an open file cannot be moved.
                using (var output = File.Create(part))
                {
                    WriterFor(request.Format).Write(document, output,
                        new WriteOptions { ExcelSheets = request.ExcelSheets }, progress, cancellationToken);
                }
                // A cancellation that arrives after writing ends still discards the part file.
                cancellationToken.ThrowIfCancellationRequested();
                File.Move(part, request.OutputPath, overwrite: true);
            }
            catch (Exception exception)
            {
                // The part file is deleted on every failure, cancellation included. Only I/O and
                // access errors are wrapped; other exceptions keep their own type.
                PdfObjects.TryDelete(part);
                if (exception is IOException or UnauthorizedAccessException)
                {
                    throw new PdfConversionException(PdfProblem.WriteFailed, "No se ha podido escribir el resultado.", exception);
                }
                throw;
            }

            progress?.Report(new ConversionProgress { Stage = ConversionStage.Done, Current = document.Pages.Count, Total = document.Pages.Count });
            return new ConversionResult(request.OutputPath, document, clock.Elapsed);
        }, cancellationToken);
    }
}
