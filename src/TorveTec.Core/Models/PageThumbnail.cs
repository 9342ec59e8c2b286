using TorveTec.Core.Pdf;

namespace TorveTec.Core.Models;

/// <summary>
/// La miniatura de una página del PDF: de qué página viene y qué le han
/// hecho en la sesión de organización.
/// </summary>
public sealed class PageThumbnail
{
    /// <summary>Índice (base 0) de la página en el PDF original.</summary>
    public required int SourcePage { get; init; }

    /// <summary>Rotación pendiente, en grados.</summary>
    public int Rotation { get; set; }

    /// <summary>La imagen de la página, o null si no se ha podido pintar.</summary>
    public PagePreview? Preview { get; set; }

    /// <summary>
    /// Selection and deletion marks are independent flags; both can be set at once.
    /// </summary>
    public bool IsSelected { get; set; }
    public bool IsMarkedForDeletion { get; set; }

    // El tamaño de la página: el de la vista previa o, sin ella, el de
    // un A4 en puntos.
    public double Width => Preview?.Width ?? 595;
    /// <summary>
    /// 595 by 842 points is the A4 fallback; these are the sizes before applying Rotation, so a
    /// sideways page swaps them on screen.
    /// </summary>
    public double Height => Preview?.Height ?? 842;

    /// <summary>Si la página queda girada de lado (90 o 270 grados).</summary>
    public bool IsSideways => Rotation is 90 or 270;
}
