namespace TorveTec.Core.Models;

/// <summary>
/// Información general de un PDF, para que la interfaz no la tenga que
/// averiguar sobre la marcha.
/// </summary>
public sealed class PdfDocumentInfo
{
    public required string FilePath { get; init; }
    public required string FileName { get; init; }
    /// <summary>
    /// Size of the file on disk, in bytes; 0 if it was never set.
    /// </summary>
    public long SizeBytes { get; init; }
    /// <summary>
    /// PageCount and PagesWithText are set separately, so nothing here keeps PagesWithText within
    /// PageCount.
    /// </summary>
    public int PageCount { get; init; }

    /// <summary>Versión del PDF — «1.7», «2.0», etc. — o «—» si no se sabe.</summary>
    public string PdfVersion { get; init; } = "—";

    /// <summary>Protegido con contraseña.</summary>
    public bool IsEncrypted { get; init; }

    /// <summary>Páginas de las que se ha podido sacar texto.</summary>
    public int PagesWithText { get; init; }

    /// <summary>
    /// Null when the PDF carries no title or author metadata.
    /// </summary>
    public string? Title { get; init; }
    public string? Author { get; init; }

    /// <summary>Si el PDF trae texto reconocible o solo imágenes.</summary>
    public bool HasExtractableText => PagesWithText > 0;

    /// <summary>Carpeta en la que está el archivo.</summary>
    public string? Directory => Path.GetDirectoryName(FilePath);
}
