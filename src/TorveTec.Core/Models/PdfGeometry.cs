namespace TorveTec.Core.Models;

/// <summary>
/// Un rectángulo en puntos PDF, con el eje vertical medido desde la parte
/// de arriba de la página.
/// </summary>
public readonly record struct PdfRect(double Left, double Top, double Width, double Height)
{
    public double Right => Left + Width;
    public double Bottom => Top + Height;
    /// <summary>
    /// A zero or negative width or height counts as empty, so a rectangle of zero area never widens
    /// a union.
    /// </summary>
    public bool IsEmpty => Width <= 0 || Height <= 0;

    /// <summary>El rectángulo que engloba a los dos.</summary>
    public static PdfRect Union(PdfRect a, PdfRect b)
    {
        // An empty side is ignored rather than pulling the union towards its origin; if both are
        // empty, b is returned.
        if (a.IsEmpty) return b;
        if (b.IsEmpty) return a;
        var left = Math.Min(a.Left, b.Left);
        var top = Math.Min(a.Top, b.Top);
        // Example: (0,0,10,10) with (5,5,10,10) gives left 0, top 0, width 15, height 15.
        return new PdfRect(left, top, Math.Max(a.Right, b.Right) - left, Math.Max(a.Bottom, b.Bottom) - top);
    }
}

/// <summary>Un sitio de un documento: página y rectángulo dentro de ella.</summary>
public readonly record struct PageRect(int Page, PdfRect Box);
