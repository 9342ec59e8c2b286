namespace TorveTec.Core.Tools.Abstractions;

/// <summary>
/// Immutable description of one PDF operation: the source path and
/// credentials when the source document is protected. Concrete
/// tools derive from this record with their own options, so a request can
/// never be handed to a tool that does not understand it.
/// </summary>
public abstract record ToolRequest
{
    /// <summary>Document the tool reads.</summary>
    public required string SourcePath { get; init; }

    /// <summary>
    /// Open password for an encrypted <see cref="SourcePath"/>. Null for an
    /// ordinary document.
    /// </summary>
    public string? Password { get; init; }
}

/// <summary>
/// Outcome of one finished tool run: every file produced, where they live and
/// enough totals for the interface to report "what happened" without
/// re-scanning the disk.
/// </summary>
public sealed record ToolResult
{
    /// <summary>The tool that produced the result.</summary>
    public required PdfToolKind Kind { get; init; }

    /// <summary>Absolute paths of every file written, in creation order.</summary>
    public required IReadOnlyList<string> Outputs { get; init; }

    /// <summary>Output directory, so the caller can reveal it without re-deriving it.</summary>
    public string? OutputDirectory { get; init; }

    /// <summary>Logical units produced — pages, images, documents.</summary>
    public int ItemCount { get; init; }

    /// <summary>Combined on-disk size of the outputs.</summary>
    public long SizeBytes { get; init; }

    /// <summary>Wall-clock time the tool took.</summary>
    public TimeSpan Duration { get; init; }
}
