namespace TorveTec.App.Services;

/// <summary>Everything a print job needs, gathered in one value.</summary>
/// <param name="Password"><c>null</c> for a document that opened on its own.</param>
/// <param name="PrinterName"><c>null</c> means "the printer the user already uses".</param>
public sealed record PrintRequest(
    string FilePath,
    string? Password,
    string? PrinterName,
    int Copies,
    IReadOnlyList<int> Pages);

/// <summary>A print service that offers no printers and prints nothing. See <see cref="IPrintService"/>.</summary>
public sealed class NullPrintService : IPrintService
{
    /// <summary>
    /// False lets the UI hide printer choice. The empty list and the null default agree with this.
    /// </summary>
    public bool CanChoosePrinter => false;

    public IReadOnlyList<string> GetPrinters() => [];

    public string? GetDefaultPrinter() => null;

    /// <summary>
    /// Completes at once and ignores both the request and the token.
    /// </summary>
    public Task PrintAsync(PrintRequest request, CancellationToken cancellationToken = default) => Task.CompletedTask;
}
