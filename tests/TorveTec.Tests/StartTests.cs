/*
 * Shows the main window built from the app's own services on the headless UI thread, then checks
 * its content view, a theme brush, an icon resource, the shared card style and a format icon.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Threading;
using Microsoft.Extensions.DependencyInjection;
using TorveTec.App.ViewModels;
using TorveTec.App.Views;
using TorveTec.Tests.Support;

namespace TorveTec.Tests;

public class StartTests
{
    [Fact]
    public void TheAppBuildsItsMainWindowWithThemeIconsAndStyles() => Ui.Run(() =>
    {
        var vm = TorveTec.App.App.Services.GetRequiredService<MainViewModel>();
        var window = new MainWindow { DataContext = vm };
        window.Show();
        // Runs the queued UI work so the content and styles are in place before the checks read
        // them.
        Dispatcher.UIThread.RunJobs();

        Assert.IsType<DesktopMainView>(window.Content);
        Assert.True(Application.Current!.TryFindResource("DravonixWindowBackground", Application.Current.ActualThemeVariant, out var background) && background is IBrush);
        Assert.True(Application.Current.TryFindResource("IconCompare", out var icon) && icon is DrawingImage);
        // The shared styles apply: a card gets its themed background and rounded corners.
        var card = new Border { Classes = { "card" } };
        window.Content = card;
        // The card's class styles only apply once it is in the window's tree, so the queue runs
        // again.
        Dispatcher.UIThread.RunJobs();
        Assert.Equal(new CornerRadius(8), card.CornerRadius);
        Assert.NotNull(card.Background);
        // The start attaches the window's services: the tools can open their dialogs.
        Assert.NotNull(vm.Formats.First().Icon);
        window.Close();
    });
}
