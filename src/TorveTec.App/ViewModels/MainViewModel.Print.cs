/*
 * Runs the print dialog for the open document. Opening the dialog reloads the printer list, and
 * printing sends one request with the file, its password, the chosen printer, a copy count and the
 * pages. The print service starts as the app-wide one, and Attach replaces it with the window's.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using TorveTec.App.Services;
using TorveTec.Core.Services;

namespace TorveTec.App.ViewModels;

/// <summary>The print dialog: printer, copies and pages of the open document.</summary>
public sealed partial class MainViewModel
{
    private IPrintService _printer = App.Printer;

    [ObservableProperty] private bool isPrintOpen;
    [ObservableProperty] private IReadOnlyList<string> printers = [];
    [ObservableProperty] private string? selectedPrinter;
    [ObservableProperty] private decimal? copies = 1;
    [ObservableProperty] private bool printAllPages = true;
    [ObservableProperty] private string printRange = string.Empty;
    [ObservableProperty] private bool isPrinting;
    [ObservableProperty] private string? printStatus;
    [ObservableProperty] private string? printError;

    public bool HasPrinters => Printers.Count > 0;
    public bool CanChoosePrinter => _printer.CanChoosePrinter;

    private void LoadPrinters()
    {
        Printers = _printer.GetPrinters();
        // Prefers the system default when it is among the listed printers, otherwise the first
        // one; an empty list leaves no printer selected.
        SelectedPrinter = _printer.GetDefaultPrinter() is { } preferred && Printers.Contains(preferred) ? preferred : Printers.FirstOrDefault();
        // Both are computed properties, so they are raised by hand after the list changes.
        OnPropertyChanged(nameof(HasPrinters));
        OnPropertyChanged(nameof(CanChoosePrinter));
    }

    [RelayCommand]
    private void ShowPrint()
    {
        LoadPrinters();
        PrintStatus = PrintError = null;
        IsPrintOpen = true;
    }

    [RelayCommand]
    private void ClosePrint() => IsPrintOpen = false;

    [RelayCommand]
    private async Task PrintAsync()
    {
        if (Document is not { } info) return;
        PrintStatus = PrintError = null;
        IReadOnlyList<int> pages = [];
        // The page list stays empty when all pages are chosen; a range is checked against the
        // document's page count.
        if (!PrintAllPages && !PageRangeParser.TryParse(PrintRange, info.PageCount, out pages, out _))
        {
            PrintError = Strings.RangeInvalid;
            return;
        }

        IsPrinting = true;
        PrintStatus = Strings.Printing;
        try
        {
            // A missing count or one below one sends 1, and the int cast cuts off a fraction: 2.7
            // sends 2, 0 sends 1.
            await _printer.PrintAsync(new PrintRequest(info.FilePath, Password, SelectedPrinter, (int)Math.Max(Copies ?? 1, 1), pages));
            PrintStatus = Strings.PrintSent;
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            PrintStatus = null;
            PrintError = Strings.PrintFailedTitle + ": " + Strings.PrintFailedBody;
        }
        finally
        {
            IsPrinting = false;
        }
    }
}
