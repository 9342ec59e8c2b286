using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Threading;

using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.DocumentLayoutAnalysis;
using UglyToad.PdfPig.DocumentLayoutAnalysis.PageSegmenter;
using UglyToad.PdfPig.DocumentLayoutAnalysis.WordExtractor;

namespace TorveTec.Core.Pdf;

/// <summary>
/// Documento aberto para pré-visualização: guarda o objeto do PDFPig, que mantém o
/// arquivo aberto até o <see cref="Dispose"/>.
/// </summary>
/// <remarks>
/// Os dois PDFs (“Vigente” e “Proposta”) podem chamar
/// <see cref="PdfDocumentReader.ReadPreviewOf(Page)"/> em páginas diferentes ao mesmo tempo, e o
/// PDFPig não é thread-safe: sem um lock, os dois pediriam fontes ao mesmo PdfDocument em paralelo e as
/// entidades do PDF sairiam distorcidas.
/// </remarks>
public sealed class PdfPreviewSession : IDisposable
{
    /// <summary>
    /// Keeps the PdfPig document open for the whole session; every page read goes through it under
    /// _gate, and Dispose closes it.
    /// </summary>
    private readonly PdfDocument _document;
    private readonly Lock _gate = new();
    private bool _disposed;

    /// <summary>
    /// Reads every page once, up front, so PageSizes is ready before any content is requested; a
    /// PDF with zero pages yields an empty list.
    /// </summary>
    internal PdfPreviewSession(PdfDocument document)
    {
        _document = document;
        PageCount = document.NumberOfPages;

        var pageSizes = new PageSize[PageCount];
        for (int i = 1; i <= PageCount; i++)
        {
            Page page = document.GetPage(i);
            // PdfPig pages are 1-based, while the array is 0-based, so page i lands at index i -
            // 1.
            pageSizes[i - 1] = new PageSize(page.Width, page.Height);
        }

        PageSizes = pageSizes;
    }

    /// <summary>Número de páginas do documento.</summary>
    public int PageCount { get; }

    /// <summary>
    /// Dimensões de cada página, na ordem, para que o visualizador monte o espaço da
    /// rolagem antes de ler o conteúdo (que é só o das páginas visíveis).
    /// </summary>
    public IReadOnlyList<PageSize> PageSizes { get; }

    /// <summary>
    /// Lê o conteúdo da página <paramref name="pageNumber"/> (1-based): texto,
    /// imagens, traçados e dimensões. Se o índice for inválido, devolve a
    /// página vazia.
    /// </summary>
    public PagePreview Read(int pageNumber)
    {
        using Lock.Scope scope = _gate.EnterScope();
        // Checked inside the lock so a Read cannot pass the check while Dispose is closing the
        // document on another thread.
        ObjectDisposedException.ThrowIf(_disposed, this);

        // Out-of-range numbers, including 0 and negatives, return an empty preview carrying only
        // the requested number instead of throwing.
        if (pageNumber is < 1 || pageNumber > PageCount)
            return new PagePreview { Number = pageNumber };

        return PdfDocumentReader.ReadPreviewOf(_document.GetPage(pageNumber));
    }

    public void Dispose()
    {
        using Lock.Scope scope = _gate.EnterScope();
        // Repeated Dispose calls are no-ops, so the document is disposed only once.
        if (_disposed)
            return;

        _disposed = true;
        _document.Dispose();
    }
}
