using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using TorveTec.App;

// The phone host's part, on the desktop: a single-view lifetime around the real App. The App
// builds its one view (MobileMainView) into MainView; this host only puts it on screen. Pass a
// PDF path to see it in the recent list.
App.StartupFile = args.Where(File.Exists).Select(Path.GetFullPath).FirstOrDefault();
var lifetime = new SingleView();
AppBuilder.Configure<App>().UsePlatformDetect().WithInterFont().SetupWithLifetime(lifetime);
var window = new Window { Title = "TorveTec Converter (single view)", Width = 420, Height = 760, Content = lifetime.MainView };
window.Closed += (_, _) => Environment.Exit(0);
window.Show();
Avalonia.Threading.Dispatcher.UIThread.MainLoop(CancellationToken.None);

internal sealed class SingleView : ISingleViewApplicationLifetime
{
    public Control? MainView { get; set; }
}
