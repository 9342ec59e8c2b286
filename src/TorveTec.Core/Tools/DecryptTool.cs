using System.Diagnostics;
using PdfSharp.Pdf.IO;
using TorveTec.Core.Tools.Abstractions;

namespace TorveTec.Core.Tools;

/// <summary>
/// Quita la protección de un PDF: abre el origen con su contraseña y copia las páginas en un
/// documento nuevo que se guarda sin cifrar.
/// </summary>
public sealed class DecryptTool : PdfTool<DecryptRequest>
{
    public override PdfToolKind Kind => PdfToolKind.Decrypt;

    protected override async Task<ToolResult> RunAsync(
        DecryptRequest request, IProgress<double>? progress, CancellationToken cancellationToken)
    {
        var clock = Stopwatch.StartNew();
        return await Task.Run(() =>
        {
            // A wrong or missing password comes out of the gate as its own exception, which the
            // attempt counter depends on.
            using var source = PdfSharpGate.Open(request.SourcePath, request.Password ?? string.Empty, PdfDocumentOpenMode.Import);
            using var target = PdfObjects.CopyOf(source);
            var pages = target.PageCount;
            progress?.Report(0.5);
            PdfObjects.Save(target, request.OutputPath, cancellationToken);
            progress?.Report(1.0);

            return new ToolResult
            {
                Kind = Kind,
                Outputs = [request.OutputPath],
                OutputDirectory = Path.GetDirectoryName(request.OutputPath),
                ItemCount = pages,
                SizeBytes = new FileInfo(request.OutputPath).Length,
                Duration = clock.Elapsed
            };
        }, cancellationToken).ConfigureAwait(false);
    }
}
