namespace TorveTec.Core.Tools.Abstractions;

/// <summary>
/// Represents a request to find the embedded images of a PDF and write the chosen ones into a folder.
/// </summary>
public sealed record ImageExtractRequest : ToolRequest
{
    /// <summary>Gets the folder the images are written to.</summary>
    public required string OutputDirectory { get; init; }

    /// <summary>Gets the smallest width, in pixels, an image must have to be found.</summary>
    public int MinimumWidth { get; init; }

    /// <summary>Gets the smallest height, in pixels, an image must have to be found.</summary>
    public int MinimumHeight { get; init; }

    /// <summary>Gets the 1-based pages to search. If empty, every page is searched.</summary>
    public IReadOnlyList<int> Pages { get; init; } = [];

    /// <summary>Gets the ids (<c>p{page}-i{index}</c>) of the images to write. If empty, every image found is written.</summary>
    public IReadOnlyCollection<string> Selected { get; init; } = [];
}
