namespace TorveTec.Core.Compare.Models;

/// <summary>What kind of difference a change represents.</summary>
public enum ChangeKind
{
    /// <summary>Text that was removed.</summary>
    Deleted,

    /// <summary>Text that was inserted.</summary>
    Added,

    /// <summary>Text that changed in place, aligned old to new.</summary>
    Modified,

    /// <summary>A block that exists in both documents but moved to another position.</summary>
    Moved,
}
