using TorveTec.Core.Compare.Models;

namespace TorveTec.Core.Compare.Reports;

/// <summary>The fixed labels of a comparison report, in Spanish (<see cref="Default"/>) or English.</summary>
public sealed class CompareReportTexts
{
    /// <summary>
    /// Every label is required, so a label added here has to be set in both Default and English or
    /// they will not compile.
    /// </summary>
    public required string Title { get; init; }
    public required string Subtitle { get; init; }
    public required string Original { get; init; }
    public required string New { get; init; }
    /// <summary>
    /// The docx writer lower-cases this label and puts it after a page count.
    /// </summary>
    public required string Pages { get; init; }
    public required string Date { get; init; }
    public required string Options { get; init; }
    public required string Identical { get; init; }
    public required string TypeOfChange { get; init; }
    public required string Total { get; init; }
    public required string Deleted { get; init; }
    public required string Added { get; init; }
    public required string Modified { get; init; }
    public required string Moved { get; init; }
    public required string TotalChanges { get; init; }
    public required string Number { get; init; }
    public required string PageA { get; init; }
    public required string PageB { get; init; }
    public required string OriginalText { get; init; }
    public required string NewText { get; init; }
    /// <summary>
    /// Printed after the count in the ¹ footnote, so it reads as the rest of that sentence.
    /// </summary>
    public required string NumericChanges { get; init; }
    public required string TableNote { get; init; }
    public required string Note { get; init; }
    public required string PagesAffected { get; init; }

    /// <summary>The name of a kind of change.</summary>
    public string Of(ChangeKind kind) => kind switch
    {
        ChangeKind.Deleted => Deleted,
        ChangeKind.Added => Added,
        ChangeKind.Modified => Modified,
        _ => Moved,
    };

    /// <summary>
    /// The Spanish labels. Callers share this one instance, and its init-only properties cannot be
    /// changed after it is built.
    /// </summary>
    public static CompareReportTexts Default { get; } = new()
    {
        Title = "Informe de comparación",
        Subtitle = "Diferencias de texto entre dos versiones de un documento",
        Original = "Original",
        New = "Nuevo",
        Pages = "Páginas",
        Date = "Fecha",
        Options = "Opciones",
        Identical = "No hay ninguna diferencia en el texto de los dos archivos.",
        TypeOfChange = "Tipo de cambio",
        Total = "Total",
        Deleted = "Eliminado",
        Added = "Agregado",
        Modified = "Modificado",
        Moved = "Movido",
        TotalChanges = "Total de cambios",
        Number = "N.º",
        PageA = "Página A",
        PageB = "Página B",
        OriginalText = "Texto original",
        NewText = "Texto nuevo",
        NumericChanges = "cambios en cifras o fechas",
        TableNote = "Los textos largos se recortan en la tabla; el documento nuevo anotado los muestra completos.",
        Note = "Las páginas siguientes son el documento nuevo, con cada cambio marcado y comentado.",
        PagesAffected = "Páginas afectadas",
    };

    /// <summary>
    /// The English labels, with the same property set as Default.
    /// </summary>
    public static CompareReportTexts English { get; } = new()
    {
        Title = "Comparison report",
        Subtitle = "Text differences between two versions of a document",
        Original = "Original",
        New = "New",
        Pages = "Pages",
        Date = "Date",
        Options = "Options",
        Identical = "There is no difference in the text of the two files.",
        TypeOfChange = "Type of change",
        Total = "Total",
        Deleted = "Deleted",
        Added = "Added",
        Modified = "Modified",
        Moved = "Moved",
        TotalChanges = "Total changes",
        Number = "No.",
        PageA = "Page A",
        PageB = "Page B",
        OriginalText = "Original text",
        NewText = "New text",
        NumericChanges = "changes in figures or dates",
        TableNote = "Long texts are shortened in the table; the annotated new document shows them in full.",
        Note = "The following pages are the new document, with every change marked and commented.",
        PagesAffected = "Pages affected",
    };
}
