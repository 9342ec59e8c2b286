namespace TorveTec.Core.Models;

/// <summary>How the document's tables are distributed over worksheets.</summary>
public enum ExcelSheets
{
    /// <summary>One sheet per table.</summary>
    PerTable,

    /// <summary>Everything on a single sheet.</summary>
    Single,
}
