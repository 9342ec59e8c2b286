using System.Diagnostics;
using TorveTec.Core.Services;
using TorveTec.Core.Tools;
using TorveTec.Core.Tools.Abstractions;

namespace TorveTec.App.Services;

/// <summary>
/// Prints through the system's print spooler, CUPS (Linux and macOS): <c>lpstat</c> lists the
/// printers and the default, <c>lp</c> queues the job with its printer, copies and pages. A
/// protected document is first copied without its password, with the password the user gave,
/// into a temporary file that is deleted once the job is queued.
/// </summary>
public sealed class CupsPrintService : IPrintService
{
    public bool CanChoosePrinter => true;

    public IReadOnlyList<string> GetPrinters() =>
        Run("lpstat", ["-e"]) is { ExitCode: 0 } result
            ? result.Output.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
            : [];

    /// <summary>"system default destination: NAME" names the default; anything else means there is none.</summary>
    public string? GetDefaultPrinter() =>
        Run("lpstat", ["-d"]) is { ExitCode: 0 } result && result.Output.LastIndexOf(':') is var colon and >= 0
            ? result.Output[(colon + 1)..].Trim() is { Length: > 0 } name && !name.Contains(' ') ? name : null
            : null;

    public async Task PrintAsync(PrintRequest request, CancellationToken cancellationToken = default)
    {
        var file = request.FilePath;
        string? copy = null;
        if (!string.IsNullOrEmpty(request.Password))
        {
            copy = Path.Combine(Path.GetTempPath(), $"torvetec-print-{Guid.NewGuid():N}.pdf");
            await new DecryptTool().ExecuteAsync(
                new DecryptRequest { SourcePath = file, Password = request.Password, OutputPath = copy }, null, cancellationToken);
            file = copy;
        }

        try
        {
            // The job carries the document's name, not the temporary copy's.
            List<string> arguments = ["-t", Path.GetFileName(request.FilePath)];
            if (!string.IsNullOrEmpty(request.PrinterName)) arguments.AddRange(["-d", request.PrinterName]);
            arguments.AddRange(["-n", Math.Max(request.Copies, 1).ToString(System.Globalization.CultureInfo.InvariantCulture)]);
            if (request.Pages.Count > 0) arguments.AddRange(["-P", PageRangeParser.Describe(request.Pages).Replace(" ", string.Empty)]);
            arguments.Add(file);
            var result = await Task.Run(() => Run("lp", arguments), cancellationToken);
            if (result is not { ExitCode: 0 })
            {
                throw new IOException(result?.Output ?? "lp could not be started.");
            }
        }
        finally
        {
            if (copy is not null) File.Delete(copy);
        }
    }

    private sealed record Outcome(int ExitCode, string Output);

    private static Outcome? Run(string program, IEnumerable<string> arguments)
    {
        try
        {
            var start = new ProcessStartInfo(program) { RedirectStandardOutput = true, RedirectStandardError = true };
            foreach (var argument in arguments) start.ArgumentList.Add(argument);
            using var process = Process.Start(start)!;
            var output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
            process.WaitForExit();
            return new Outcome(process.ExitCode, output);
        }
        catch (System.ComponentModel.Win32Exception)
        {
            // No CUPS on this system.
            return null;
        }
    }
}
