namespace TorveTec.App.ViewModels;

/// <summary>A file a run wrote, as the result screen lists it: its name and size.</summary>
public sealed record ResultFile(string Name, string Detail);
