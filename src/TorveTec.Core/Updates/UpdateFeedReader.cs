using System.Text.Json;
using System.Text.Json.Serialization;

namespace TorveTec.Core.Updates;

/// <summary>
/// Reads the feed document:
/// <c>{ "version", "published", "detailsUrl", "notes": { "es": [...], "en": [...] },
/// "packages": [ { "os", "arch", "kind", "fileName", "url", "bytes", "sha256" } ] }</c>.
/// </summary>
public static class UpdateFeedReader
{
    private static readonly JsonSerializerOptions Options = new()
    {
        PropertyNameCaseInsensitive = true,
        Converters = { new JsonStringEnumConverter() },
    };

    /// <summary>The feed, or null when the text is not a feed with a version. Never throws.</summary>
    public static UpdateFeed? Read(string json)
    {
        try
        {
            var feed = JsonSerializer.Deserialize<FeedDocument>(json, Options);
            if (feed is null || string.IsNullOrWhiteSpace(feed.Version))
            {
                return null;
            }
            return new UpdateFeed
            {
                Version = feed.Version.Trim(),
                Published = feed.Published,
                DetailsUrl = feed.DetailsUrl ?? string.Empty,
                Notes = (feed.Notes ?? []).ToDictionary(pair => pair.Key, pair => (IReadOnlyList<string>)pair.Value),
                Packages = feed.Packages ?? [],
            };
        }
        catch (Exception ex) when (ex is JsonException or NotSupportedException or ArgumentException)
        {
            return null;
        }
    }

    private sealed record FeedDocument(
        string? Version,
        DateTimeOffset? Published,
        string? DetailsUrl,
        Dictionary<string, List<string>>? Notes,
        List<UpdatePackage>? Packages);
}
