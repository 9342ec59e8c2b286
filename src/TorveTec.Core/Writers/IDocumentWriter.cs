/*
 * Declares the contract for writers that render an extracted document in one output format onto a
 * caller-supplied stream.
 */
using TorveTec.Core.Models;

namespace TorveTec.Core.Writers;

public interface IDocumentWriter
{
    OutputFormat Format { get; }
    /// <summary>
    /// Options and progress default to null, so callers may omit them.
    /// </summary>
    void Write(
        ExtractedDocument document,
        Stream output,
        WriteOptions? options = null,
        IProgress<ConversionProgress>? progress = null,
        CancellationToken cancellationToken = default);
}
