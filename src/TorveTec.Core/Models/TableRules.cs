namespace TorveTec.Core.Models;

/// <summary>How much of the source table's own rules to carry into the Word copy.</summary>
public enum TableRules
{
    /// <summary>No rules at all — bare Word table.</summary>
    None,

    /// <summary>
    /// Only the horizontal rules.
    /// </summary>
    Horizontal,

    /// <summary>
    /// Per-cell borders following the source table's grid.
    /// </summary>
    Grid,
}
