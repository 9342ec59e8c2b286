/*
 * Checks settings and shell behaviour on real Avalonia windows and the main view model. A theme
 * change must repaint the window and be saved, and a language change must relabel the convert,
 * tool and compare screens, be saved, and be read again at start-up. The About overlay must show
 * the version and licence lines and copy system info to the clipboard, and a result, its folder
 * and a link must go to the system opener. Saved settings are read straight from the JSON file at
 * SettingsStore.Path, which all these tests share.
 */
using System.Text.Json;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input.Platform;
using Avalonia.Media;
using Avalonia.Threading;
using Avalonia.VisualTree;
using TorveTec.App.Localization;
using TorveTec.App.Services;
using TorveTec.App.ViewModels;
using TorveTec.App.ViewModels.Tools;
using TorveTec.App.Views;
using TorveTec.Core.Models;
using TorveTec.Tests.Support;

namespace TorveTec.Tests;

public class SettingsAndShellTests
{
    private readonly string _folder = TestPdf.Folder();

    /// <summary>
    /// Deserializes the file SettingsStore writes, so assertions see what was persisted rather than
    /// in-memory state.
    /// </summary>
    private static AppSettings Saved() => JsonSerializer.Deserialize<AppSettings>(File.ReadAllText(SettingsStore.Path))!;

    [Fact]
    public void ADarkThemeRepaintsTheWindowAndIsSaved() => Ui.Run(() =>
    {
        var vm = Ui.Main();
        var window = new MainWindow { DataContext = vm };
        window.Show();
        // Runs pending UI jobs first so the theme change has reached the window before its
        // background colour is read; the background must be a solid brush.
        Color Background() { Dispatcher.UIThread.RunJobs(); return ((ISolidColorBrush)window.Background!).Color; }

        vm.SetThemeCommand.Execute(AppTheme.Light);
        var light = Background();
        vm.SetThemeCommand.Execute(AppTheme.Dark);

        Assert.NotEqual(light, Background());
        Assert.Equal(AppTheme.Dark, Saved().Theme);
        // Returns to the System theme before the window closes.
        vm.SetThemeCommand.Execute(AppTheme.System);
        window.Close();
    });

    [Fact]
    public void AnotherLanguageRelabelsEveryScreenIsSavedAndAppliedAtTheNextStart() => Ui.Run(() =>
    {
        var vm = Ui.Main();
        // Opening the Compare tool creates the CompareSelection whose slot titles are checked
        // below.
        vm.Tools.OpenToolCommand.Execute(vm.Tools.Cards.Single(card => card.Entry == ToolEntry.Compare));

        vm.SetLanguageCommand.Execute(AppLanguage.English);
        Assert.Equal("Convert", vm.Strings.Convert);
        Assert.Equal(LocalizedStrings.English().FormatText, vm.Formats.Single(f => f.Format == OutputFormat.Text).Title);
        Assert.Equal(LocalizedStrings.English().ToolSplit, vm.Tools.Cards[0].Title);
        Assert.Equal(LocalizedStrings.English().CompareDocumentA, vm.Tools.CompareSelection!.SlotA.Title);

        vm.SetLanguageCommand.Execute(AppLanguage.Spanish);
        Assert.Equal(LocalizedStrings.Spanish().CompareDocumentA, vm.Tools.CompareSelection.SlotA.Title);
        Assert.Equal(AppLanguage.Spanish, Saved().Language);

        // The next start reads the saved language.
        SettingsStore.Save(new AppSettings { Language = AppLanguage.English });
        SettingsStore.Path = SettingsStore.Path;
        // Reruns start-up, which picks up the language just saved.
        Application.Current!.OnFrameworkInitializationCompleted();
        Assert.Equal(AppLanguage.English, Loc.Instance.Effective);
        // Puts back Spanish, the language in effect before the simulated start.
        Loc.Instance.Apply(AppLanguage.Spanish);
    });

    [Fact]
    public void AboutShowsTheVersionAndLicencesAndCopiesTheSystemInfo() => Ui.Run(async () =>
    {
        // The overlay host shows the program's one main view model.
        var vm = Microsoft.Extensions.DependencyInjection.ServiceProviderServiceExtensions.GetRequiredService<MainViewModel>(TorveTec.App.App.Services);
        var window = new MainWindow { DataContext = vm };
        window.Show();

        vm.ShowAboutCommand.Execute(null);
        Dispatcher.UIThread.RunJobs();
        // Only visible text blocks count, so the texts checked are ones the About overlay actually
        // shows.
        var texts = window.GetVisualDescendants().OfType<TextBlock>().Where(text => text.IsEffectivelyVisible).Select(text => text.Text).ToList();
        Assert.Contains(vm.VersionLine, texts);
        Assert.Contains(texts, text => text?.StartsWith("PDFsharp") == true);

        await vm.CopySystemInfoCommand.ExecuteAsync(null);
        Assert.Equal(vm.About.SystemInfo, await window.Clipboard!.TryGetTextAsync());
        window.Close();
    });

    [Fact]
    public void AResultItsFolderAndALinkOpenThroughTheSystemOpener() => Ui.Run(async () =>
    {
        var log = Path.Combine(_folder, "opened.log");
        // Five levels up from the folder holding the test binaries.
        var stubs = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../stubs"));
        Environment.SetEnvironmentVariable("TORVETEC_OPENED_LOG", log);
        // The stubs folder goes first on PATH so its programs are found before any system ones;
        // each open is expected to add one line to the log named by TORVETEC_OPENED_LOG.
        Environment.SetEnvironmentVariable("PATH", stubs + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
        var vm = Ui.Main(new FakeDialogs(_folder), new DesktopShellService());
        await vm.OpenFileAsync(TestPdf.Pages(Path.Combine(_folder, "open.pdf"), "Open me"));
        await vm.BrowseCommand.ExecuteAsync(null);
        // The converted result lands in the test folder as open.docx, the file the log is later
        // expected to name.
        await vm.ConvertCommand.ExecuteAsync(null);

        await vm.OpenResultFileCommand.ExecuteAsync(null);
        await vm.OpenResultFolderCommand.ExecuteAsync(null);
        await vm.OpenUrlCommand.ExecuteAsync(AboutViewModel.SiteUrl);

        // Waits until all three openers have written their line.
        await Ui.Until(() => File.Exists(log) && File.ReadAllLines(log).Length == 3);
        // Each opener runs on its own, so the lines come in any order.
        Assert.Equal(new[] { Path.Combine(_folder, "open.docx"), _folder, AboutViewModel.SiteUrl }.Order(), File.ReadAllLines(log).Order());
    });
}
