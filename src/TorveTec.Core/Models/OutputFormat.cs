namespace TorveTec.Core.Models;

/// <summary>Supported conversion target formats.</summary>
public enum OutputFormat { Word, Excel, PowerPoint, Text, Html }
