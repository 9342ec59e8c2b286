namespace TorveTec.Core.Tools.Abstractions;

/// <summary>
/// Represents a request to encrypt a single PDF file and save the encrypted output to a specified path.
/// </summary>
/// <remarks>Use this record to construct requests for encrypting PDF files, specifying passwords and permission
/// flags as needed. All properties are immutable after creation.</remarks>
public sealed record EncryptRequest : ToolRequest, ISingleFileRequest
{
    /// <summary>
    /// Gets the file path where the response will be saved.
    /// </summary>
    public required string OutputPath { get; init; }

    /// <summary>
    /// Gets the password required to open the protected document.
    /// </summary>
    public required string UserPassword { get; init; }

    /// <summary>
    /// Gets the password required to open the document with owner privileges, if specified.
    /// </summary>
    public string? OwnerPassword { get; init; }

    /// <summary>
    /// Determines whether printing the document is allowed.
    /// </summary>
    public bool AllowPrinting { get; init; } = true;

    /// <summary>
    /// Determines whether text and graphics can be copied from the document.
    /// </summary>
    public bool AllowCopy { get; init; }

    /// <summary>
    /// Gets a value indicating whether changes to the document, such as editing, annotating, and filling in form fields,
    /// are allowed.
    /// </summary>
    public bool AllowModify { get; init; }

    /// <summary>
    /// Gets or initializes a value indicating whether the 256-bit AES encryption algorithm is used.
    /// </summary>
    public bool UseAes256 { get; init; } = true;
}
