namespace TorveTec.Core;

/// <summary>
/// The translatable things that can go wrong reading a PDF.
/// </summary>
public enum PdfProblem
{
    /// <summary>The file needs a password to open.</summary>
    PasswordRequired,

    /// <summary>A password was supplied but it is not the right one.</summary>
    IncorrectPassword,

    /// <summary>The file has pages but no text layer it can extract (a scan).</summary>
    NoExtractableText,

    /// <summary>The file is corrupt or otherwise unreadable.</summary>
    Damaged,

    /// <summary>Writing the output failed.</summary>
    WriteFailed,

    /// <summary>The source has no embedded images to extract.</summary>
    NoImages,

    /// <summary>An output path would overwrite the source file.</summary>
    OutputIsSource,
}
