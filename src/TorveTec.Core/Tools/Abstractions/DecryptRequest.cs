namespace TorveTec.Core.Tools.Abstractions;

/// <summary>
/// Represents a request to decrypt a single PDF file and save the decrypted output to a specified location.
/// </summary>
/// <remarks>Use this record to specify the target file for decryption operations that operate on one file at a
/// time. The output path determines where the decrypted result will be written. This type is immutable.</remarks>
public sealed record DecryptRequest : ToolRequest, ISingleFileRequest
{
    /// <summary>
    /// Gets the file path where the response will be stored.
    /// </summary>
    public required string OutputPath { get; init; }
}
