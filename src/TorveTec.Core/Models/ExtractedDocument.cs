namespace TorveTec.Core.Models;

/// <summary>
/// Página extraída de un PDF: sus bloques, sus tablas y sus imágenes en
/// orden de lectura, listos para escribir en cualquier formato de salida.
/// </summary>
public sealed class ExtractedPage
{
    public int Number { get; init; }
    public double Width { get; init; }
    public double Height { get; init; }
    public IReadOnlyList<ExtractedBlock> Blocks { get; init; } = [];
    public IReadOnlyList<ExtractedTable> Tables { get; init; } = [];
    public IReadOnlyList<ExtractedImage> Images { get; init; } = [];

    // Palabras de la página con su posición.
    public IReadOnlyList<ExtractedWord> Words { get; init; } = [];
    /// <summary>Maquetación en columnas.</summary>
    public bool FlowsInColumns { get; init; }
    /// <summary>El texto sigue desde la página anterior.</summary>
    public bool FlowsFromPreviousPage { get; init; }

    /// <summary>
    /// Only blocks and tables count as text; a page with just words, or just images, reports no
    /// text.
    /// </summary>
    public bool HasText => Blocks.Count > 0 || Tables.Count > 0;
}

/// <summary>
/// Lo que se repite en las páginas del documento: cabecera, pie y
/// numeración.
/// </summary>
public sealed class DocumentFurniture
{
    public string? HeaderText { get; init; }
    public string? FooterText { get; init; }
    /// <summary>
    /// Imagen de la cabecera que se repite en las páginas: logotipo,
    /// divisa o sello.
    /// </summary>
    public ExtractedImage? HeaderImage { get; init; }
    /// <summary>Hay cabecera: texto o imagen.</summary>
    public bool HasHeader => HeaderText != null || HeaderImage != null;
    /// <summary>
    /// Page numbering alone is enough to give the document a footer, even with no footer text.
    /// </summary>
    public bool HasFooter => FooterText != null || ShowPageNumbers;
    public bool ShowPageNumbers { get; init; }
}

/// <summary>
/// Documento PDF extraído a memoria, listo para escribir en cualquier
/// formato. Separa la lectura del PDF de su escritura: cada formato es un
/// escritor sobre esta misma estructura.
/// </summary>
public sealed class ExtractedDocument
{
    public string? Title { get; init; }
    public string? Author { get; init; }
    public required string SourceFileName { get; init; }
    public IReadOnlyList<ExtractedPage> Pages { get; init; } = [];
    /// <summary>Cabecera, pie y numeración del documento, si los hay.</summary>
    public DocumentFurniture Furniture { get; init; } = new();

    /// <summary>
    /// Sums over every page on each read; nothing is cached, so an empty document gives 0.
    /// </summary>
    public int TableCount => Pages.Sum(p => p.Tables.Count);
    public int ImageCount => Pages.Sum(p => p.Images.Count);
}

/// <summary>
/// Conocimiento compartido sobre los formatos de salida: extensión y
/// tipo MIME.
/// </summary>
public static class OutputFormatInfo
{
    /// <summary>
    /// Lists the formats offered, in this order; each of them must have an entry in Extension and
    /// MimeType.
    /// </summary>
    public static IReadOnlyList<OutputFormat> All { get; } =
        [OutputFormat.Word, OutputFormat.Excel, OutputFormat.PowerPoint, OutputFormat.Text, OutputFormat.Html];

    /// <summary>
    /// An unlisted format throws here, unlike MimeType, which falls back to a generic binary type.
    /// </summary>
    public static string Extension(this OutputFormat format) => format switch
    {
        OutputFormat.Word => ".docx",
        OutputFormat.Excel => ".xlsx",
        OutputFormat.PowerPoint => ".pptx",
        OutputFormat.Text => ".txt",
        OutputFormat.Html => ".html",
        _ => throw new ArgumentOutOfRangeException(nameof(format))
    };

    /// <summary>
    /// Any unlisted format gets application/octet-stream instead of an exception.
    /// </summary>
    public static string MimeType(this OutputFormat format) => format switch
    {
        OutputFormat.Word => "application/vnd.openxmlformats-officedocument.wordprocessingml.document",
        OutputFormat.Excel => "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet",
        OutputFormat.PowerPoint => "application/vnd.openxmlformats-officedocument.presentationml.presentation",
        OutputFormat.Text => "text/plain",
        OutputFormat.Html => "text/html",
        _ => "application/octet-stream"
    };

    /// <summary>
    /// Todo formato de salida necesita texto.
    /// </summary>
    public static bool RequiresText(this OutputFormat format) => true;
}
