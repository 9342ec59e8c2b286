using Avalonia.Controls;
using Avalonia.Platform.Storage;
using TorveTec.App.Localization;

namespace TorveTec.App.Services;

/// <summary>
/// A destination picked as a whole folder, where the caller decides the file names.
/// </summary>
/// <param name="CreateFileAsync">
/// Creates a file with the given name in the folder and opens it for writing.
/// </param>
public sealed record SaveFolder(
    string DisplayName,
    string? LocalPath,
    Func<string, Task<Stream>> CreateFileAsync);

/// <summary>An imported page image: what the picker gives back without touching the disk.</summary>
/// <param name="OpenReadAsync">Opens the file's bytes for reading.</param>
public sealed record PickedFile(
    string Name,
    Func<Task<Stream>> OpenReadAsync);

/// <summary>
/// Real <see cref="IFileDialogs"/> backed by Avalonia's <see cref="TopLevel.StorageProvider"/>.
/// </summary>
/// <remarks>
/// <para>
/// Each method asks for exactly one thing and reports an empty pick as <c>null</c>, which is the
/// only signal cancellation can travel over.
/// </para>
/// <para>
/// The dialogs themselves cannot be exercised without a window, so this type stays thin: it
/// translates Avalonia's types into the ones the rest of the app understands and nothing more.
/// </para>
/// </remarks>
public sealed class StorageDialogs : IFileDialogs
{
    private readonly TopLevel topLevel;

    public StorageDialogs(TopLevel topLevel)
    {
        this.topLevel = topLevel;
    }

    public async Task<string?> PickPdfAsync()
    {
        // Only one file can be chosen, so an empty list is the sole sign that the user cancelled.
        IReadOnlyList<IStorageFile> files = await topLevel.StorageProvider.OpenFilePickerAsync(new FilePickerOpenOptions
        {
            Title = Loc.Instance.Strings.OpenPdf,
            AllowMultiple = false,
            FileTypeFilter = new[] { PdfFileType },
        });

        if (files.Count == 0)
        {
            return null;
        }

        IStorageFile file = files[0];
        string? local = file.TryGetLocalPath();

        // A reported path that is missing on disk also falls through to the cache copy.
        if (!string.IsNullOrEmpty(local) && File.Exists(local))
        {
            return local;
        }

        // Some providers surface only a content URI, with no file system path at all, so the
        // file is copied out to a path that can be read.
        return await CopyToCacheAsync(file);
    }

    public async Task<IReadOnlyList<string>> PickPdfsAsync()
    {
        IReadOnlyList<IStorageFile> files = await topLevel.StorageProvider.OpenFilePickerAsync(new FilePickerOpenOptions
        {
            Title = Loc.Instance.Strings.AddDocuments,
            AllowMultiple = true,
            FileTypeFilter = new[] { PdfFileType },
        });

        // Cancelling gives an empty list, never null. Files without a readable path are copied one
        // after another, in pick order.
        var paths = new List<string>(files.Count);
        foreach (IStorageFile file in files)
        {
            string? local = file.TryGetLocalPath();
            paths.Add(!string.IsNullOrEmpty(local) && File.Exists(local)
                ? local
                : await CopyToCacheAsync(file));
        }

        return paths;
    }

    public async Task<PickedFile?> PickImageAsync()
    {
        IReadOnlyList<IStorageFile> files = await topLevel.StorageProvider.OpenFilePickerAsync(new FilePickerOpenOptions
        {
            Title = Loc.Instance.Strings.ImageFile,
            AllowMultiple = false,
            FileTypeFilter = new[] { ImageFileType },
        });

        if (files.Count == 0)
        {
            return null;
        }

        // The name is kept as the picker reports it; nothing here checks that it is non-empty.
        IStorageFile file = files[0];

        // Unlike a PDF, this is not copied to disk first: the stream is opened from the picked
        // file when the caller asks for it.
        return new PickedFile(file.Name, async () => await file.OpenReadAsync());
    }

    public async Task<string?> PickFolderAsync()
    {
        IReadOnlyList<IStorageFolder> folders = await topLevel.StorageProvider.OpenFolderPickerAsync(new FolderPickerOpenOptions
        {
            Title = Loc.Instance.Strings.SaveTo,
            AllowMultiple = false,
        });

        // A folder that exists only as a content URI also yields null here, the same as
        // cancelling. PickSaveFolderAsync can still write to such a folder.
        return folders.Count == 0 ? null : folders[0].TryGetLocalPath();
    }

    public async Task<SaveFolder?> PickSaveFolderAsync()
    {
        IReadOnlyList<IStorageFolder> folders = await topLevel.StorageProvider.OpenFolderPickerAsync(new FolderPickerOpenOptions
        {
            Title = Loc.Instance.Strings.SaveTo,
            AllowMultiple = false,
        });

        if (folders.Count == 0)
        {
            return null;
        }

        IStorageFolder folder = folders[0];

        // `CreateFileAsync` works even where the folder is a content URI and `TryGetLocalPath`
        // gives nothing.
        return new SaveFolder(
            folder.Name,
            folder.TryGetLocalPath(),
            async name =>
            {
                IStorageFile? file = await folder.CreateFileAsync(name);
                // A null from CreateFileAsync becomes an IOException, so the caller never receives
                // a null stream.
                if (file is null)
                {
                    throw new IOException($"No se ha podido crear «{name}» en la carpeta elegida.");
                }

                return await file.OpenWriteAsync();
            });
    }

    public async Task<SaveTarget?> PickSaveTargetAsync(string suggestedName, string extension, string mimeType)
    {
        // Cancelling returns null. ShowOverwritePrompt leaves confirming a replacement to the
        // platform dialog.
        IStorageFile? file = await topLevel.StorageProvider.SaveFilePickerAsync(new FilePickerSaveOptions
        {
            Title = Loc.Instance.Strings.SaveTo,
            SuggestedFileName = suggestedName,
            DefaultExtension = extension.TrimStart('.'),
            ShowOverwritePrompt = true,
            FileTypeChoices = new[]
            {
                new FilePickerFileType(suggestedName)
                {
                    // The extension arrives with its dot. For example, ".pdf" gives the pattern
                    // "*.pdf", and TrimStart turns the default extension into "pdf".
                    Patterns = new[] { "*" + extension },
                    MimeTypes = new[] { mimeType },
                },
            },
        });

        if (file is null)
        {
            return null;
        }

        // `OpenWriteAsync` exists on every platform, so the caller writes through the same stream
        // whether the destination is a local path or a content URI.
        return new SaveTarget(file.Name, file.TryGetLocalPath(), file.Path.ToString(), async () => await file.OpenWriteAsync());
    }

    /// <summary>
    /// Copies a picked file into the cache and returns a path that can be read.
    /// </summary>
    /// <remarks>
    /// Called where the picked file has no readable local path. The destination name uses the
    /// file's own name, in a folder of its own, so two picked files with one name stay apart.
    /// </remarks>
    private static async Task<string> CopyToCacheAsync(IStorageFile file)
    {
        // Every copy goes to a new folder of its own under one fixed folder of the temp path.
        string cacheDir = Path.Combine(Path.GetTempPath(), "TorveTec", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(cacheDir);

        // A blank picker name falls back to a fixed name, so the destination is never the folder
        // itself.
        string name = string.IsNullOrWhiteSpace(file.Name) ? "documento.pdf" : file.Name;
        string destination = Path.Combine(cacheDir, name);

        await using Stream source = await file.OpenReadAsync();
        // FileShare.None stops anyone from reading the file while it is half written.
        await using FileStream target = new(destination, FileMode.Create, FileAccess.Write, FileShare.None);
        await source.CopyToAsync(target);

        return destination;
    }

    /// <summary>
    /// PDF filter. MIME types and Apple type identifiers are set alongside the patterns so
    /// pickers that filter by content type narrow to PDFs as well.
    /// </summary>
    private static readonly FilePickerFileType PdfFileType = new("PDF")
    {
        Patterns = new[] { "*.pdf" },
        AppleUniformTypeIdentifiers = new[] { "com.adobe.pdf" },
        MimeTypes = new[] { "application/pdf" },
    };

    /// <summary>
    /// One filter covering every raster format the image import accepts.
    /// </summary>
    private static readonly FilePickerFileType ImageFileType = new("PNG, JPG, BMP, WEBP")
    {
        Patterns = new[] { "*.png", "*.jpg", "*.jpeg", "*.bmp", "*.webp" },
        AppleUniformTypeIdentifiers = new[] { "public.image" },
        MimeTypes = new[] { "image/png", "image/jpeg", "image/bmp", "image/webp" },
    };
}
