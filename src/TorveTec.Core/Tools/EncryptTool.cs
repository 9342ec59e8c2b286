using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using TorveTec.Core.Tools.Abstractions;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using PdfSharp.Pdf.Security;

namespace TorveTec.Core.Tools;

/// <summary>
/// Protege un PDF con contraseña.
/// </summary>
public sealed class EncryptTool : PdfTool<EncryptRequest>
{
    /// <inheritdoc />
    public override PdfToolKind Kind => PdfToolKind.Encrypt;

    /// <inheritdoc />
    protected override async Task<ToolResult> RunAsync(EncryptRequest request, IProgress<double>? progress, CancellationToken cancellationToken)
    {
        // An empty open password is rejected before any work starts, so the output never ends up
        // encrypted with a blank user password.
        if (string.IsNullOrEmpty(request.UserPassword))
        {
            throw new ArgumentException("La contraseña de apertura es obligatoria.", nameof(request));
        }

        var clock = Stopwatch.StartNew();

        return await Task.Run(() =>
        {
            progress?.Report(0.1);

            // The source is opened with request.Password, which is the source document's own
            // password, not the new UserPassword being applied. Import mode with the pages copied
            // accepts the source's user password, which Modify mode would refuse.
            using var source = PdfSharpGate.Open(request.SourcePath, request.Password ?? string.Empty, PdfDocumentOpenMode.Import);
            using var document = PdfObjects.CopyOf(source);

            PdfSecuritySettings settings = document.SecuritySettings;
            settings.UserPassword = request.UserPassword;
            // If no owner password is given, nobody is handed owner rights: a random one is set, so
            // the permissions below hold for whoever opens the file.
            settings.OwnerPassword = string.IsNullOrEmpty(request.OwnerPassword) ? PdfObjects.RandomPassword() : request.OwnerPassword;
            settings.PermitPrint = request.AllowPrinting;
            // Full-quality printing follows the same flag as basic printing, so the two can never
            // differ.
            settings.PermitFullQualityPrint = request.AllowPrinting;
            settings.PermitExtractContent = request.AllowCopy;
            settings.PermitModifyDocument = request.AllowModify;
            // Assembly, annotations and form filling all follow AllowModify; there is no finer
            // control.
            settings.PermitAssembleDocument = request.AllowModify;
            settings.PermitAnnotations = request.AllowModify;
            settings.PermitFormsFill = request.AllowModify;

            // AES-256 (V=5) o AES-128 (V=4).
            if (request.UseAes256)
            {
                document.SecurityHandler.SetEncryptionToV5(encryptMetadata: true);
            }
            else
            {
                document.SecurityHandler.SetEncryptionToV4UsingAES(encryptMetadata: true);
            }

            progress?.Report(0.6);

            string outputDir = Path.GetDirectoryName(request.OutputPath)!;
            if (!string.IsNullOrEmpty(outputDir))
            {
                Directory.CreateDirectory(outputDir);
            }

            // Saving goes to a ".part" sibling first, so an existing file at OutputPath is only
            // replaced once the save has completed.
            string temporaryPath = request.OutputPath + ".part";
            int pageCount = document.PageCount;
            try
            {
                document.Save(temporaryPath);
                // Cancellation is checked only after saving, so a cancel arriving during Save
                // still discards the temporary file instead of publishing it.
                cancellationToken.ThrowIfCancellationRequested();
                File.Move(temporaryPath, request.OutputPath, overwrite: true);
            }
            catch
            {
                // The temporary file is removed on any failure, including cancellation, and the
                // original exception is then rethrown.
                TryDelete(temporaryPath);
                throw;
            }

            progress?.Report(1.0);

            return new ToolResult
            {
                Kind = Kind,
                Outputs = new[] { request.OutputPath },
                OutputDirectory = outputDir,
                ItemCount = pageCount,
                SizeBytes = new FileInfo(request.OutputPath).Length,
                Duration = clock.Elapsed,
            };
        }, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// This is best effort: only IOException is swallowed, so other errors, such as access denied,
    /// still propagate.
    /// </summary>
    private static void TryDelete(string path)
    {
        try
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
        catch (IOException)
        {
        }
    }
}
