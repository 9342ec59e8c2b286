using TorveTec.Core.Services;

namespace TorveTec.Core.Tools.Abstractions;

/// <summary>
/// A document operation the application performs: <c>Kind</c> names it and
/// <c>RunAsync</c> carries it out.
/// </summary>
/// <typeparam name="TRequest">The immutable input this tool accepts.</typeparam>
public abstract class PdfTool<TRequest> : IPdfTool
    where TRequest : ToolRequest
{
    public abstract PdfToolKind Kind { get; }

    /// <inheritdoc />
    public Task<ToolResult> ExecuteAsync(
        ToolRequest request,
        IProgress<double>? progress = null,
        CancellationToken cancellationToken = default)
    {
        // A request of another tool's type is rejected before any file access.
        if (request is not TRequest typed)
        {
            throw new ArgumentException(
                $"{Kind} esperaba una petición de tipo {typeof(TRequest).Name}.",
                nameof(request));
        }

        // This check and the ones below throw synchronously to the caller, rather than through the
        // returned task.
        if (!File.Exists(typed.SourcePath))
        {
            throw new FileNotFoundException("No se encuentra el documento de origen.", typed.SourcePath);
        }

        // A tool that writes one file must not overwrite the document it reads.
        if (typed is ISingleFileRequest output && OutputPath.IsSamePath(output.OutputPath, typed.SourcePath))
        {
            throw new PdfOutputIsSourceException();
        }

        // RunAsync can rely on the source existing at the time of this check and on a single-file
        // output not naming the source.
        return RunAsync(typed, progress, cancellationToken);
    }

    /// <summary>
    /// Tool body, run only after the source is confirmed to exist and a
    /// single-file output is known to occupy a different file than the source.
    /// Implementations report fractional completion through
    /// <paramref name="progress"/> and stop promptly on
    /// <paramref name="cancellationToken"/>.
    /// </summary>
    protected abstract Task<ToolResult> RunAsync(
        TRequest request,
        IProgress<double>? progress,
        CancellationToken cancellationToken);

    /// <summary>
    /// Creates <paramref name="directory"/> and returns a path inside it
    /// derived from <paramref name="fileName"/> that does not collide with an
    /// existing file — use it for every numbered output the tool writes so a
    /// new run never overwrites the previous one. Delegates to
    /// <see cref="OutputPath.Unique"/>.
    /// </summary>
    protected static string UniquePath(string directory, string fileName)
    {
        // Creating a directory that already exists does nothing, so repeated calls are harmless.
        Directory.CreateDirectory(directory);
        return OutputPath.Unique(directory, fileName);
    }
}
