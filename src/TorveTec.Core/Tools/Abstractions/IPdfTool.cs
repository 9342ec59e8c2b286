namespace TorveTec.Core.Tools.Abstractions;

/// <summary>
/// What a compare report renders as.
/// </summary>
public enum CompareReportFormat { Pdf, Docx, Markdown }

public interface IPdfTool
{
    PdfToolKind Kind { get; }
    /// <summary>
    /// Progress and cancellation are optional, so callers may pass neither.
    /// </summary>
    Task<ToolResult> ExecuteAsync(ToolRequest request, IProgress<double>? progress = null, CancellationToken cancellationToken = default);
}

/// <summary>
/// A tool request that writes one output file.
/// </summary>
public interface ISingleFileRequest { string OutputPath { get; } }

/// <summary>
/// Values follow declaration order, so reordering changes any stored numbers.
/// </summary>
public enum PdfToolKind
{
    Split, PageEditor, Watermark, Encrypt, Decrypt, ImageExtract, Compare
}

public enum SplitMode { Ranges, EveryNPages, SelectedPages, SinglePages }
public enum WatermarkLayer { OverContent, BehindContent }
