using TorveTec.Core.Models;

namespace TorveTec.Core.Writers;

/// <summary>The choices that shape a written document.</summary>
public sealed class WriteOptions
{
    /// <summary>How much of the source tables' rules a Word copy keeps.</summary>
    public TableRules TableRules { get; init; } = TableRules.Grid;

    /// <summary>How an Excel copy spreads the tables over sheets.</summary>
    public ExcelSheets ExcelSheets { get; init; } = ExcelSheets.PerTable;
}
