namespace TorveTec.Core.Tools.Abstractions;

/// <summary>
/// Specifies an edit operation for a page, including the source page index and the rotation to apply.
/// </summary>
/// <param name="SourcePage">The zero-based index of the source page to edit. Must be a non-negative integer.</param>
/// <param name="Rotation">The rotation to apply to the page, in degrees. Typical values are 0 (no rotation), 90, 180, or 270 degrees clockwise.
/// The value must be a multiple of 90.</param>
public readonly record struct PageEdit(int SourcePage, int Rotation);

/// <summary>
/// Represents a request to modify the page order and rotation in a single PDF file.
/// </summary>
/// <remarks>Use this record to specify how pages in a PDF should be rearranged and rotated when generating a new
/// output file. The request is immutable and can be reused for multiple operations if desired. All properties are
/// required to ensure the operation is well-defined.</remarks>
public sealed record PageEditRequest : ToolRequest, ISingleFileRequest
{
    /// <summary>
    /// Gets the file path where the response will be stored.
    /// </summary>
    public required string OutputPath { get; init; }

    /// <summary>
    /// Gets the ordered collection of page edits to apply to the document.
    /// </summary>
    public required IReadOnlyList<PageEdit> Pages { get; init; }
}
