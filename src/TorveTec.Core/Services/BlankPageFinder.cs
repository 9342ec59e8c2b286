using TorveTec.Core.Pdf;

namespace TorveTec.Core.Services;

/// <summary>Finds the pages that draw nothing: no text, no image, no vector artwork.</summary>
public static class BlankPageFinder
{
    /// <summary>The 1-based numbers of the blank pages.</summary>
    public static Task<IReadOnlyList<int>> FindAsync(string path, string? password, CancellationToken cancellationToken = default) =>
        Task.Run<IReadOnlyList<int>>(() =>
        {
            using var session = new PdfDocumentReader().OpenPreviewSession(path, password);
            var blank = new List<int>();
            for (var page = 1; page <= session.PageCount; page++)
            {
                cancellationToken.ThrowIfCancellationRequested();
                if (!session.Read(page).HasContent)
                {
                    blank.Add(page);
                }
            }
            return blank;
        }, cancellationToken);
}
