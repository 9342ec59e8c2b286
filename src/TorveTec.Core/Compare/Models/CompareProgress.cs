namespace TorveTec.Core.Compare.Models;

/// <summary>How far along a comparison is, for a progress bar.</summary>
public readonly record struct CompareProgress(CompareStage Stage, double Fraction);
