using TorveTec.Core.Tools.Watermark;

namespace TorveTec.Core.Tools.Abstractions;

/// <summary>
/// Represents a request to apply a watermark to one or more pages of a single file and save the result to a specified
/// output path.
/// </summary>
/// <remarks>Use this record to construct requests for watermarking PDF pages. The request allows customization
/// of output location, watermark content, target pages, and watermark layer. All properties are immutable once set.</remarks>
public sealed record WatermarkRequest : ToolRequest, ISingleFileRequest
{
    /// <summary>
    /// Gets the file path where the response will be saved.
    /// </summary>
    public required string OutputPath { get; init; }

    /// <summary>
    /// Gets the watermark specification used to define the appearance and placement of the watermark.
    /// </summary>
    public required WatermarkSpec Watermark { get; init; }

    /// <summary>
    /// Gets the page indices to apply the watermark to. If empty, the watermark is applied to all pages.
    /// </summary>
    public IReadOnlyList<int> Pages { get; init; } = [];

    /// <summary>
    /// Gets the layer within which the watermark is applied.
    /// </summary>
    public WatermarkLayer Layer { get; init; }
}
