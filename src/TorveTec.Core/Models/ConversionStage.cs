namespace TorveTec.Core.Models;

/// <summary>Stage of a conversion.</summary>
public enum ConversionStage { Reading, Writing, Done }
