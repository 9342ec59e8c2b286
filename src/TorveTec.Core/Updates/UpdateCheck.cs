namespace TorveTec.Core.Updates;

/// <summary>Decides what a feed means for this copy.</summary>
public static class UpdateCheck
{
    /// <summary>
    /// Up to date when the feed's version is not newer than the installed one (or either cannot be
    /// read); skipped when the user skipped that version; otherwise available with the package for
    /// this host, or with none when no package fits it. Never throws.
    /// </summary>
    public static UpdateStatus Decide(UpdateFeed feed, string? installedVersion, HostInfo host, string? skippedVersion)
    {
        if (!Version.TryParse(feed.Version, out var offered)
            || !Version.TryParse(installedVersion, out var installed)
            || offered.CompareTo(installed) <= 0)
        {
            return new UpdateStatus(UpdateOutcome.UpToDate);
        }
        if (Version.TryParse(skippedVersion, out var skipped) && skipped.Equals(offered))
        {
            return new UpdateStatus(UpdateOutcome.Skipped, feed);
        }

        // The same kind of install is preferred; a portable copy also takes any package for its system.
        var package = feed.Packages
            .Where(p => p.Os == host.Os && string.Equals(p.Arch, host.Arch, StringComparison.OrdinalIgnoreCase) && p.IsUsable)
            .OrderBy(p => p.Kind == host.Kind ? 0 : 1)
            .FirstOrDefault(p => p.Kind == host.Kind || host.Kind is InstallKind.Portable or InstallKind.Unknown);
        return package is null
            ? new UpdateStatus(UpdateOutcome.NoPackage, feed)
            : new UpdateStatus(UpdateOutcome.Available, feed, package);
    }
}
