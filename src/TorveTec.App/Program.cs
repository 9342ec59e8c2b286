using Avalonia;
using TorveTec.App.Services;

namespace TorveTec.App;

/// <summary>The desktop start: the host's services, the file named on the command line, then the window.</summary>
public static class Program
{
    /// <summary>Points the update check at another feed, such as a test server on this machine.</summary>
    public const string FeedVariable = "TORVETEC_UPDATE_FEED";

    [STAThread]
    public static void Main(string[] args)
    {
        App.Shell = new DesktopShellService();
        App.Printer = new CupsPrintService();
        App.Updates = new UpdateService(UpdateService.DetectHost(), Environment.GetEnvironmentVariable(FeedVariable));
        App.StartupFile = args.Where(File.Exists).Select(Path.GetFullPath).FirstOrDefault();
        BuildAvaloniaApp().StartWithClassicDesktopLifetime(args);
    }

    public static AppBuilder BuildAvaloniaApp() =>
        AppBuilder.Configure<App>().UsePlatformDetect().WithInterFont().LogToTrace();
}
