namespace TorveTec.Core.Models;

/// <summary>
/// What a reading block is, to the extent it could be judged.
/// </summary>
public enum BlockKind
{
    /// <summary>Running text.</summary>
    Paragraph,

    /// <summary>
    /// A section or chapter title.
    /// </summary>
    Heading,

    /// <summary>
    /// A contents entry.
    /// </summary>
    ContentsEntry,

    /// <summary>A bullet or numbered item.</summary>
    ListItem,
}
