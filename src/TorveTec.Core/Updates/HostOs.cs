namespace TorveTec.Core.Updates;

/// <summary>The operating system, for choosing a release asset.</summary>
public enum HostOs { Windows, Linux, Android, MacOs, Other }
