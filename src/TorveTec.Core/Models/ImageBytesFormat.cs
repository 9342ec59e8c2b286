namespace TorveTec.Core.Models;

/// <summary>The format extracted images are written in.</summary>
public enum ImageBytesFormat
{
    /// <summary>
    /// As the first member, Png is what an unset value holds.
    /// </summary>
    Png,

    Jpeg,
}
