namespace TorveTec.App.ViewModels;

/// <summary>The moods of the updates page. The first is the page before any check.</summary>
public enum UpdateMood { Idle, Busy, UpToDate, Available, Failed }
