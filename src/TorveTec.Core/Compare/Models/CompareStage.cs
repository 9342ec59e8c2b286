namespace TorveTec.Core.Compare.Models;

/// <summary>Which part of a comparison is running.</summary>
public enum CompareStage
{
    /// <summary>
    /// Each document has its own reading stage, so progress can name the side.
    /// </summary>
    ReadingA,
    ReadingB,
    Comparing,
    Preparing
}
