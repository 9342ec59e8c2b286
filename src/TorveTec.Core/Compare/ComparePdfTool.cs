/*
 * Compares two PDFs and writes a report of their differences. RunAsync checks the paths, then
 * CompareAsync extracts the words of each document and diffs them on a worker thread. After that,
 * RunAsync writes the report in the requested format and returns a ToolResult with the output's
 * size and duration. Each stage's progress is tagged with its stage by Stage and StageProgress,
 * and Overall turns those tagged values into one bar from 0 to 1.
 */
using TorveTec.Core.Compare.Models;
using TorveTec.Core.Compare.Reports;
using TorveTec.Core.Pdf;
using TorveTec.Core.Tools.Abstractions;

namespace TorveTec.Core.Compare;

/// <summary>
/// Compara dos PDFs y escribe un informe con las diferencias.
/// </summary>
public sealed class ComparePdfTool : PdfTool<CompareRequest>
{
    /// <summary>
    /// Número de páginas a partir del cual un documento se considera largo.
    /// </summary>
    public const int LargeDocumentPages = 500;

    public override PdfToolKind Kind => PdfToolKind.Compare;

    /// <summary>
    /// Extrae las palabras de ambos documentos y las compara.
    /// </summary>
    public static Task<CompareResult> CompareAsync(
        CompareRequest request,
        IProgress<CompareProgress>? progress = null,
        CancellationToken cancellationToken = default)
    {
        // A null request throws here, before any task is started.
        ArgumentNullException.ThrowIfNull(request);

        // Document A is extracted completely before B, and the diff starts only once both are in
        // memory; a token cancelled before the task starts means no extraction runs.
        return Task.Run(() =>
        {
            var a = PdfWordExtractor.Extract(
                request.SourcePath, request.Password, request.Options,
                Stage(progress, CompareStage.ReadingA), cancellationToken);

            var b = PdfWordExtractor.Extract(
                request.SecondPath, request.SecondPassword, request.Options,
                Stage(progress, CompareStage.ReadingB), cancellationToken);

            var result = DiffEngine.Compare(a, b, request.Options,
                Stage(progress, CompareStage.Comparing), cancellationToken);
            // Preparing is reported with fraction 1 after the diff; Overall maps every stage other
            // than the three reading and comparing stages to 0.90, so the bar holds there while
            // the report is written.
            progress?.Report(new CompareProgress(CompareStage.Preparing, 1));
            return result;
        }, cancellationToken);
    }

    /// <summary>Si los documentos son lo bastante largos como para avisar.</summary>
    public static bool IsLarge(int pagesA, int pagesB)
        => pagesA > LargeDocumentPages || pagesB > LargeDocumentPages;

    protected override async Task<ToolResult> RunAsync(
        CompareRequest request,
        IProgress<double>? progress,
        CancellationToken cancellationToken)
    {
        // A missing second document fails here, before any extraction work.
        if (!File.Exists(request.SecondPath))
            throw new FileNotFoundException("No se encuentra el documento nuevo.", request.SecondPath);

        // El informe no puede sobrescribir el documento con el que se compara.
        if (SamePath(request.OutputPath, request.SecondPath))
            throw new PdfOutputIsSourceException();

        // Started after validation, so Duration covers comparing and writing the report.
        var clock = System.Diagnostics.Stopwatch.StartNew();

        // With no caller progress, no Progress object is made and every stage reports to null;
        // otherwise each tagged value is mapped through Overall before reaching the caller.
        var result = await CompareAsync(request, progress is null ? null : new Progress<CompareProgress>(
            p => progress.Report(Overall(p))), cancellationToken).ConfigureAwait(false);

        var info = new CompareReportInfo
        {
            Result = result,
            GeneratedAt = DateTime.Now,
            OptionsSummary = Describe(request.Options),
        };

        // SizeBytes below reads the output file, so it must exist once this write returns.
        await Task.Run(() => WriteReport(info, request, cancellationToken), cancellationToken)
            .ConfigureAwait(false);

        // The bar jumps from 0.90 to 1 only after the report has been written.
        progress?.Report(1);

        return new ToolResult
        {
            Kind = Kind,
            Outputs = [request.OutputPath],
            OutputDirectory = Path.GetDirectoryName(request.OutputPath),
            ItemCount = result.Total,
            SizeBytes = new FileInfo(request.OutputPath).Length,
            Duration = clock.Elapsed,
        };
    }

    private static void WriteReport(CompareReportInfo info, CompareRequest request, CancellationToken cancellationToken)
    {
        // Any format other than Docx or Markdown goes to the PDF writer, which is the only writer
        // given SecondPassword and the token.
        switch (request.Format)
        {
            case CompareReportFormat.Docx:
                CompareReportDocxWriter.Write(info, request.OutputPath);
                break;
            case CompareReportFormat.Markdown:
                CompareReportMarkdownWriter.Write(info, request.OutputPath);
                break;
            default:
                CompareReportPdfWriter.Write(info, request.OutputPath, request.SecondPassword, cancellationToken);
                break;
        }
    }

    /// <summary>Lo que se ha ignorado y los ajustes activos, en una frase.</summary>
    public static string Describe(CompareOptions options)
    {
        // Example: with only IgnoreCase and IgnorePunctuation set, the result is "Se ignoraron
        // mayúsculas y minúsculas y puntuación. No se buscó texto movido."
        var ignored = new List<string>();
        if (options.IgnoreWhitespace) ignored.Add("espacios y saltos de línea");
        if (options.IgnoreTypography) ignored.Add("comillas y guiones tipográficos");
        if (options.IgnoreCase) ignored.Add("mayúsculas y minúsculas");
        if (options.IgnorePunctuation) ignored.Add("puntuación");
        if (options.IgnoreRunningContent) ignored.Add("encabezados, pies y números de página");

        var parts = new List<string>();
        if (ignored.Count > 0)
            parts.Add("Se ignoraron " + Join(ignored) + ".");
        // This sentence is always added, so the summary is never empty.
        parts.Add(options.DetectMoves ? "Se detectó el texto movido." : "No se buscó texto movido.");
        if (options.FlagNumbers)
            parts.Add("Los cambios en cifras y fechas van marcados.");
        return string.Join(' ', parts);
    }

    /// <summary>
    /// ["a","b","c"] gives "a, b y c", a single item gives just that item, and an empty list gives
    /// "".
    /// </summary>
    private static string Join(List<string> values)
        => values.Count <= 1
            ? string.Concat(values)
            : string.Join(", ", values.Take(values.Count - 1)) + " y " + values[^1];

    /// <summary>
    /// La barra de arriba es una sola para todo: extraer A, extraer B y
    /// comparar ocupan cada uno un 30 % del recorrido; el resto queda para
    /// el informe.
    /// </summary>
    private static double Overall(CompareProgress progress) => progress.Stage switch
    {
        CompareStage.ReadingA => progress.Fraction * 0.30,
        CompareStage.ReadingB => 0.30 + progress.Fraction * 0.30,
        CompareStage.Comparing => 0.60 + progress.Fraction * 0.30,
        _ => 0.90,
    };

    /// <summary>
    /// A null target yields a null stage progress, so extraction and diff get null and report
    /// nothing.
    /// </summary>
    private static IProgress<double>? Stage(IProgress<CompareProgress>? progress, CompareStage stage)
        => progress is null ? null : new StageProgress(progress, stage);

    /// <summary>Hands each value straight on, so the stages reach the caller in the order reported.</summary>
    private sealed class StageProgress(IProgress<CompareProgress> progress, CompareStage stage) : IProgress<double>
    {
        /// <summary>
        /// Values are passed on unclamped, so a fraction above 1 would push Overall past its 30 %
        /// share.
        /// </summary>
        public void Report(double value) => progress.Report(new CompareProgress(stage, value));
    }

    private static bool SamePath(string a, string b)
    {
        // Paths compare case-insensitively on Windows and macOS and exactly on other systems.
        var comparison = OperatingSystem.IsWindows() || OperatingSystem.IsMacOS()
            ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
        try
        {
            // GetFullPath resolves relative paths against the current directory, so "out.pdf" and
            // "./out.pdf" match.
            return string.Equals(Path.GetFullPath(a), Path.GetFullPath(b), comparison);
        }
        catch (Exception ex) when (ex is ArgumentException or NotSupportedException or PathTooLongException)
        {
            // A path that cannot be resolved counts as different, so this check itself never
            // throws for those errors.
            return false;
        }
    }
}
