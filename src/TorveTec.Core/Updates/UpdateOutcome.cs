namespace TorveTec.Core.Updates;

/// <summary>How a check came out.</summary>
public enum UpdateOutcome { UpToDate, Available, Skipped, NoPackage }
