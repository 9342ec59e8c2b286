using TorveTec.Core.Compare.Models;

namespace TorveTec.Core.Compare.Reports;

/// <summary>Everything a comparison report shows: the result, when and how it was made, and its labels.</summary>
public sealed class CompareReportInfo
{
    public required CompareResult Result { get; init; }
    public DateTime GeneratedAt { get; init; }
    /// <summary>What was ignored and which settings were on, in one line; null leaves the line out.</summary>
    public string? OptionsSummary { get; init; }
    public CompareReportTexts Texts { get; init; } = CompareReportTexts.Default;
    /// <summary>Signs the report's annotations and its cover.</summary>
    public string ProductName { get; init; } = "TorveTec Converter";
    public string FileNameA => Result.DocumentA.FileName;
    public string FileNameB => Result.DocumentB.FileName;
}
