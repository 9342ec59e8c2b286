/*
 * Finds a PDF's embedded images with PdfPig and can write them out as files. Find opens the
 * document, walks the chosen pages in ascending order, skips images below the minimum size and has
 * EmbeddedImageReader decode each one into a FoundImage that holds its bytes in memory. FindAsync
 * exposes that scan alone, with nothing written. RunAsync runs the same scan, narrows the result
 * to the selected ids and writes each image into the output directory.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using TorveTec.Core.Models;
using TorveTec.Core.Pdf;
using TorveTec.Core.Tools.Abstractions;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Exceptions;

namespace TorveTec.Core.Tools;

/// <summary>
/// Imagen incrustada localizada en el documento, ya decodificada y normalizada.
/// </summary>
public sealed class FoundImage
{
    /// <summary>Clave estable <c>p{Página}-i{Índice}</c>.</summary>
    public required string Id { get; init; }

    /// <summary>Página, basada en 1.</summary>
    public int Page { get; init; }

    /// <summary>Índice dentro de la página, basado en 1.</summary>
    public int Index { get; init; }

    /// <summary>Nombre del archivo sugerido, <c>pagina-{P}_imagen-{i}.{ext}</c>.</summary>
    public string FileName => $"pagina-{Page}_imagen-{Index}.{Extension}";

    /// <summary>Ancho en píxeles.</summary>
    public int Width { get; init; }

    /// <summary>Alto en píxeles.</summary>
    public int Height { get; init; }

    /// <summary>Extensión canónica sin punto.</summary>
    public required string Extension { get; init; }

    /// <summary>Bytes empaquetados listos para escribir.</summary>
    public required byte[] Bytes { get; init; }

    /// <summary>True si son los JPEG originales sin recomprimir.</summary>
    public bool IsOriginalJpeg { get; init; }
}

/// <summary>
/// Extrae las imágenes incrustadas de un PDF.
/// </summary>
public sealed class ImageExtractTool : PdfTool<ImageExtractRequest>
{
    /// <inheritdoc />
    public override PdfToolKind Kind => PdfToolKind.ImageExtract;

    /// <summary>
    /// Localiza las imágenes incrustadas de un PDF <b>sin escribir nada</b>.
    /// </summary>
    public Task<IReadOnlyList<FoundImage>> FindAsync(ImageExtractRequest request, IProgress<double>? progress = null, CancellationToken cancellationToken = default)
        => Task.Run(() => Find(request, progress, cancellationToken), cancellationToken);

    /// <inheritdoc />
    protected override async Task<ToolResult> RunAsync(ImageExtractRequest request, IProgress<double>? progress, CancellationToken cancellationToken)
    {
        var clock = Stopwatch.StartNew();

        // No progress is passed here, so the caller's progress covers only the writing loop. Every
        // matching image is decoded into memory before the selection filter below.
        IReadOnlyList<FoundImage> found = await FindAsync(request, cancellationToken: cancellationToken).ConfigureAwait(false);

        // `Selected` vacío significa todas.
        IReadOnlyList<FoundImage> chosen;
        if (request.Selected.Count > 0)
        {
            // Ids that match no found image are ignored. For example, Selected {"p2-i3"} keeps
            // only the third image on page 2, if it survived the size filter and decoded.
            chosen = [.. found.Where(image => request.Selected.Contains(image.Id))];
        }
        else
        {
            chosen = found;
        }

        // Reached when nothing was found or no selected id matched. The exception is thrown before
        // the output directory is created.
        if (chosen.Count == 0)
        {
            throw new PdfNoImagesException();
        }

        return await Task.Run(() =>
        {
            Directory.CreateDirectory(request.OutputDirectory);

            var outputs = new List<string>(chosen.Count);
            long bytes = 0;

            for (int n = 0; n < chosen.Count; n++)
            {
                cancellationToken.ThrowIfCancellationRequested();

                FoundImage image = chosen[n];

                string target = UniquePath(request.OutputDirectory, image.FileName);
                File.WriteAllBytes(target, image.Bytes);

                outputs.Add(target);
                // Sums the byte lengths of the written files. It does not measure the size of the
                // files on disk.
                bytes += image.Bytes.LongLength;

                // With 4 images, this reports 0.25, 0.5, 0.75 and 1.0.
                progress?.Report((n + 1) / (double)chosen.Count);
            }

            return new ToolResult
            {
                Kind = Kind,
                Outputs = outputs,
                OutputDirectory = request.OutputDirectory,
                ItemCount = outputs.Count,
                SizeBytes = bytes,
                Duration = clock.Elapsed,
            };
        }, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Recorre las páginas y decodifica sus imágenes.
    /// </summary>
    private static IReadOnlyList<FoundImage> Find(ImageExtractRequest request, IProgress<double>? progress, CancellationToken cancellationToken)
    {
        using (var document = Open(request.SourcePath, request.Password))
        {
            // Requested pages are clipped to the document's range, deduplicated and sorted. For
            // example, in a 4-page file, [5, 2, 2, 0] becomes [2]. If every requested page is out
            // of range, the list is empty and no images are found. An empty Pages means all pages.
            var pages = request.Pages.Count > 0
                ? request.Pages.Where(p => p >= 1 && p <= document.NumberOfPages).Distinct().Order().ToList()
                : Enumerable.Range(1, document.NumberOfPages).ToList();

            var found = new List<FoundImage>();

            for (int i = 0; i < pages.Count; i++)
            {
                cancellationToken.ThrowIfCancellationRequested();

                int pageNumber = pages[i];
                Page page = document.GetPage(pageNumber);

                int index = 0;
                foreach (IPdfImage image in page.GetImages())
                {
                    // The index is incremented before the size filter and before conversion. An
                    // image's id therefore keeps its position among all images on the page, even
                    // when earlier images were skipped.
                    index++;

                    // Both dimensions must reach their minimum. With a 100 x 100 minimum, a 300 x
                    // 50 image is skipped.
                    if (image.WidthInSamples < request.MinimumWidth || image.HeightInSamples < request.MinimumHeight)
                    {
                        continue;
                    }

                    FoundImage? converted = Convert(image, pageNumber, index);
                    if (converted is not null)
                    {
                        found.Add(converted);
                    }
                }

                progress?.Report((i + 1) / (double)pages.Count);
            }

            return found;
        }
    }

    private static FoundImage? Convert(IPdfImage image, int page, int index)
    {
        try
        {
            // A null result drops the image silently, just like a decoding exception caught below.
            EmbeddedImage? embedded = EmbeddedImageReader.Read(image);
            if (embedded is null)
            {
                return null;
            }

            return new FoundImage
            {
                Id = $"p{page}-i{index}",
                Page = page,
                Index = index,
                Width = image.WidthInSamples,
                Height = image.HeightInSamples,
                Extension = embedded.Extension,
                Bytes = embedded.Bytes,
                IsOriginalJpeg = embedded.Format == ImageBytesFormat.Jpeg,
            };
        }
        catch (Exception)
        {
            // Un flujo malformado se omite y se sigue con el resto.
            return null;
        }
    }

    private static PdfDocument Open(string path, string? password)
    {
        // Lenient parsing is on. A password is set only when one is given.
        var options = new ParsingOptions { UseLenientParsing = true, ClipPaths = false };
        if (!string.IsNullOrEmpty(password))
        {
            options.Password = password;
        }

        try
        {
            return PdfDocument.Open(path, options);
        }
        catch (PdfDocumentEncryptedException)
        {
            // PdfPig reports encryption the same way whether the password was wrong or absent.
            // Whether a password was supplied decides which of the two exceptions is thrown.
            if (!string.IsNullOrEmpty(password))
            {
                throw new PdfIncorrectPasswordException();
            }

            throw new PdfPasswordRequiredException();
        }
        catch (Exception ex) when (ex is not PdfConversionException)
        {
            throw new PdfDamagedException(ex);
        }
    }
}
