using TorveTec.Core.Compare.Models;

namespace TorveTec.Core.Tools.Abstractions;

/// <summary>
/// Represents a request to compare two PDF files and generate a comparison report.
/// </summary>
/// <remarks>Use this record to specify the second file to compare, the report output path, the desired report
/// format, and comparison options. The request is immutable and can be reused for multiple comparison
/// operations if needed.</remarks>
public sealed record CompareRequest : ToolRequest, ISingleFileRequest
{
    /// <summary>
    /// Gets the file system path to the second file used in the comparison operation.
    /// </summary>
    public required string SecondPath { get; init; }

    /// <summary>
    /// Gets the password used to open the second document, if required.
    /// </summary>
    /// <remarks>If the second document is not password-protected, this property should be null.</remarks>
    public string? SecondPassword { get; init; }

    /// <summary>
    /// Gets the file path where the response will be saved.
    /// </summary>
    public required string OutputPath { get; init; }

    /// <summary>
    /// Gets the format used for comparison reports.
    /// </summary>
    public CompareReportFormat Format { get; init; }

    /// <summary>
    /// Gets the options that control how comparisons are performed.
    /// </summary>
    public CompareOptions Options { get; init; } = CompareOptions.Default;
}
