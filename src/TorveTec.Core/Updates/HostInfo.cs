namespace TorveTec.Core.Updates;

/// <summary>Where this copy runs and how it was installed, which decides how it is updated.</summary>
public sealed record HostInfo(HostOs Os, string Arch, InstallKind Kind)
{
    /// <summary>A store copy is updated by its store; every other copy asks the feed.</summary>
    public bool ChecksForUpdates => Kind != InstallKind.Store;

    /// <summary>Only the Windows installer can run the new version's installer itself.</summary>
    public bool CanInstallItself => Os == HostOs.Windows && Kind == InstallKind.Installer;
}
