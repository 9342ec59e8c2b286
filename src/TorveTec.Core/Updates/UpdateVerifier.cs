using System.Security.Cryptography;

namespace TorveTec.Core.Updates;

/// <summary>Checks that a downloaded file is the one the feed publishes.</summary>
public static class UpdateVerifier
{
    /// <summary>True when the file's SHA-256 equals the package's.</summary>
    public static async Task<bool> MatchesAsync(string path, UpdatePackage package, CancellationToken cancellationToken)
    {
        await using var stream = File.OpenRead(path);
        var hash = await SHA256.HashDataAsync(stream, cancellationToken).ConfigureAwait(false);
        return string.Equals(Convert.ToHexString(hash), package.Sha256, StringComparison.OrdinalIgnoreCase);
    }
}
