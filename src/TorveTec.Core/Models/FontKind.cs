namespace TorveTec.Core.Models;

/// <summary>
/// The broad style of a font.
/// </summary>
public enum FontKind { Sans, Serif, Mono }
