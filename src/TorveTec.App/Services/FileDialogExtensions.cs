using TorveTec.Core.Models;

namespace TorveTec.App.Services;

/// <summary>
/// Picks a save target for an output format, using its extension and MIME type.
/// </summary>
public static class FileDialogExtensions
{
    /// <summary>
    /// Callers pass only the format, and the extension and MIME type come from OutputFormatInfo.
    /// </summary>
    public static Task<SaveTarget?> PickSaveTargetAsync(
        this IFileDialogs dialogs,
        string suggestedName,
        OutputFormat format) =>
        dialogs.PickSaveTargetAsync(
            suggestedName,
            OutputFormatInfo.Extension(format),
            OutputFormatInfo.MimeType(format));
}
