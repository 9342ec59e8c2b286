namespace TorveTec.Core.Tools.Abstractions;

/// <summary>
/// Represents a request to split a PDF document into multiple parts according to the specified splitting strategy.
/// </summary>
/// <remarks>Use this record to specify how a PDF should be divided, such as by page ranges, individual pages, or
/// fixed intervals, and where the output files should be saved. Mode and OutputDirectory are required to perform a
/// valid split operation. The request is immutable.</remarks>
public sealed record SplitRequest : ToolRequest
{
    /// <summary>
    /// Gets the splitting mode that determines how the content should be divided.
    /// </summary>
    public required SplitMode Mode { get; init; }

    /// <summary>
    /// Gets the path to the directory where the output files are written.
    /// </summary>
    public required string OutputDirectory { get; init; }

    /// <summary>
    /// Gets the range of items to include in the operation.
    /// </summary>
    public string? Ranges { get; init; }

    /// <summary>
    /// Gets the number of pages per part when splitting at fixed intervals.
    /// </summary>
    public int EveryNPages { get; init; } = 2;

    /// <summary>
    /// Gets the collection of selected page numbers.
    /// </summary>
    public IReadOnlyList<int> Pages { get; init; } = [];
}
