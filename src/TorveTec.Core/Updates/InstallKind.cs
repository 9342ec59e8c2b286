namespace TorveTec.Core.Updates;

/// <summary>How this copy was installed — and therefore how to update it.</summary>
public enum InstallKind
{
    Installer,
    Portable,
    Deb,

    /// <summary>A sideloaded APK.</summary>
    Apk,

    /// <summary>From a store; updating is the store's job.</summary>
    Store,
    /// <summary>
    /// Listed last, so an unset value means Installer, not Unknown.
    /// </summary>
    Unknown
}
