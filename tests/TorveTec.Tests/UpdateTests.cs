/*
 * Exercises the update flow against a local folder of feed files. StubServer is handed to
 * UpdateService as its HttpMessageHandler, so no request leaves the process. The Updates helper
 * combines service, shell and settings into an UpdatesViewModel whose check, skip, download and
 * install commands the tests run. The last test calls UpdateCheck.Decide and UpdateFeedReader
 * directly, off the UI thread.
 */
using System.Net;
using TorveTec.App.Localization;
using TorveTec.App.Services;
using TorveTec.App.ViewModels;
using TorveTec.Core.Updates;
using TorveTec.Tests.Support;

namespace TorveTec.Tests;

public class UpdateTests
{
    /// <summary>
    /// Goes five levels up from the build output folder to the stubs/update-feed folder, which
    /// holds the feeds and the package file the install test uses.
    /// </summary>
    private static readonly string Feeds = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/update-feed"));
    private static readonly HostInfo Linux = new(HostOs.Linux, "x64", InstallKind.Portable);

    /// <summary>Answers each request with the stand-in feed's file of that name, as its static server would.</summary>
    private sealed class StubServer : HttpMessageHandler
    {
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // Only the last path segment counts, so every URL maps to a file directly in the feed
            // folder. A name with no such file gets 404, which is how missing.json fails.
            var file = Path.Combine(Feeds, Path.GetFileName(request.RequestUri!.AbsolutePath));
            return Task.FromResult(File.Exists(file)
                ? new HttpResponseMessage(HttpStatusCode.OK) { Content = new ByteArrayContent(File.ReadAllBytes(file)) }
                : new HttpResponseMessage(HttpStatusCode.NotFound));
        }
    }

    /// <summary>
    /// When settings are left out, each view model gets fresh defaults, so a skipped version never
    /// carries over to the next one.
    /// </summary>
    private static UpdatesViewModel Updates(string feed, HostInfo? host = null, AppSettings? settings = null, IShellService? shell = null) =>
        new(new UpdateService(host ?? Linux, "http://127.0.0.1:8765/" + feed, new StubServer()), shell ?? new NullShellService(), settings ?? new AppSettings());

    [Fact]
    public void ACheckOffersTheNewVersionInTheUiLanguageAndASkippedOneIsNotOfferedAgain() => Ui.Run(async () =>
    {
        Loc.Instance.Apply(AppLanguage.English);
        var settings = new AppSettings();
        var vm = Updates("feed.json", settings: settings);

        await vm.CheckNowCommand.ExecuteAsync(null);
        Assert.True(vm.MoodIsAvailable);
        Assert.Equal("1.5.0", vm.NewVersion);
        Assert.Equal(["Faster conversion to Word.", "Split tables are fixed."], vm.Notes);
        Assert.Equal(vm.Strings.UpdateChip("1.5.0"), vm.ChipText);

        vm.SkipCommand.Execute(null);
        await vm.CheckNowCommand.ExecuteAsync(null);
        Assert.True(vm.MoodIsUpToDate);
        Assert.Equal("1.5.0", settings.SkippedVersion);
        Loc.Instance.Apply(AppLanguage.Spanish);
        // The new view model has no skipped version, so after the switch to Spanish the check
        // offers 1.5.0 again, with Spanish notes.
        vm = Updates("feed.json");
        await vm.CheckNowCommand.ExecuteAsync(null);
        Assert.Equal("Conversión a Word más rápida.", vm.Notes[0]);
    });

    [Fact]
    public void AFeedThatCannotBeReadFailsTheCheckAndTheStartCheckWaitsADay() => Ui.Run(async () =>
    {
        var vm = Updates("missing.json");
        await vm.CheckNowCommand.ExecuteAsync(null);
        Assert.True(vm.MoodIsFailed);
        Assert.Equal(vm.Strings.CheckFailed, vm.StatusTitle);

        // Two hours after the last check the startup check offers nothing, while twenty-five hours
        // after it offers 1.5.0.
        var recent = Updates("feed.json", settings: new AppSettings { LastUpdateCheck = DateTimeOffset.UtcNow.AddHours(-2) });
        await recent.CheckOnStartupAsync();
        Assert.False(recent.MoodIsAvailable);
        var due = Updates("feed.json", settings: new AppSettings { LastUpdateCheck = DateTimeOffset.UtcNow.AddHours(-25) });
        await due.CheckOnStartupAsync();
        Assert.True(due.MoodIsAvailable);
    });

    [Fact]
    public void TheDownloadIsCheckedAgainstItsPublishedHash() => Ui.Run(async () =>
    {
        var good = Updates("feed.json");
        await good.CheckNowCommand.ExecuteAsync(null);
        await good.DownloadCommand.ExecuteAsync(null);
        Assert.True(good.IsReady);
        Assert.Null(good.Error);

        // The hash this feed names does not match the downloaded file, so the download is not
        // marked ready and the mismatch message becomes the error.
        var wrong = Updates("feed-wrong-hash.json");
        await wrong.CheckNowCommand.ExecuteAsync(null);
        await wrong.DownloadCommand.ExecuteAsync(null);
        Assert.False(wrong.IsReady);
        Assert.Equal(wrong.Strings.HashMismatchBody, wrong.Error);
    });

    [Fact]
    public void AnInstallerHostStartsThePackageAndAPortableOneShowsItInItsFolder() => Ui.Run(async () =>
    {
        var log = Path.Combine(TestPdf.Folder(), "opened.log");
        // Both variables stay set for the rest of the process. The test needs whatever is found
        // through the new first PATH entry to write the folder it was asked to show into this log.
        Environment.SetEnvironmentVariable("TORVETEC_OPENED_LOG", log);
        Environment.SetEnvironmentVariable("PATH", Path.GetFullPath(Path.Combine(Feeds, "..")) + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));

        var portable = Updates("feed.json", shell: new DesktopShellService());
        await portable.CheckNowCommand.ExecuteAsync(null);
        await portable.DownloadCommand.ExecuteAsync(null);
        await portable.InstallCommand.ExecuteAsync(null);
        await Ui.Until(() => File.Exists(log));
        // The portable host shows the download folder, a fixed directory under the system temp
        // folder, and the log holds exactly that line.
        Assert.Equal(Path.Combine(Path.GetTempPath(), "TorveTec Converter", "actualizacion"), File.ReadAllLines(log).Single());

        var windows = new HostInfo(HostOs.Windows, "x64", InstallKind.Installer);
        var installer = new UpdateService(windows, "http://127.0.0.1:8765/feed.json", new StubServer());
        // A Windows installer host starts the given package and reports true, while a Linux
        // portable host given the feed file reports false.
        var started = await installer.InstallAsync(Path.Combine(Feeds, "TorveTecConverter-1.5.0-linux-x64.tar.gz"));
        Assert.True(started);
        Assert.False(await new UpdateService(Linux).InstallAsync(Path.Combine(Feeds, "feed.json")));
    });

    [Fact]
    public void TheDecisionComparesVersionsAndPicksThePackageForTheHost()
    {
        UpdatePackage Package(HostOs os, string arch, InstallKind kind) => new()
        {
            Os = os, Arch = arch, Kind = kind, FileName = $"{os}-{arch}-{kind}", Url = "https://example.invalid/p", Bytes = 1, Sha256 = new string('a', 64),
        };
        var feed = new UpdateFeed
        {
            Version = "1.10.0",
            Packages = [Package(HostOs.Windows, "x64", InstallKind.Portable), Package(HostOs.Windows, "x64", InstallKind.Installer), Package(HostOs.Linux, "x64", InstallKind.Deb)],
        };
        var windows = new HostInfo(HostOs.Windows, "x64", InstallKind.Installer);

        // Versions compare by number per part, not as text: 1.9.3 counts as older than 1.10.0,
        // though as text it would sort after it. The installer host gets the Installer package
        // even though a portable Windows x64 one is listed first.
        Assert.Equal(InstallKind.Installer, UpdateCheck.Decide(feed, "1.9.3", windows, null).Package!.Kind);
        Assert.Equal(UpdateOutcome.UpToDate, UpdateCheck.Decide(feed, "1.10.0", windows, null).Outcome);
        Assert.Equal(UpdateOutcome.UpToDate, UpdateCheck.Decide(feed, "not a version", windows, null).Outcome);
        // A skipped version equal to the feed's gives Skipped, and an arm64 host matches no
        // package. The Linux portable host is given the Deb package, the only Linux x64 entry.
        Assert.Equal(UpdateOutcome.Skipped, UpdateCheck.Decide(feed, "1.9", windows, "1.10.0").Outcome);
        Assert.Equal(UpdateOutcome.NoPackage, UpdateCheck.Decide(feed, "1.9", new HostInfo(HostOs.Linux, "arm64", InstallKind.Deb), null).Outcome);
        Assert.Equal("Linux-x64-Deb", UpdateCheck.Decide(feed, "1.9", Linux, null).Package!.FileName);
        // A store-installed Android host never checks, and JSON that cannot be parsed reads as
        // null.
        Assert.False(new HostInfo(HostOs.Android, "arm64", InstallKind.Store).ChecksForUpdates);
        Assert.Null(UpdateFeedReader.Read("{ not json"));
    }
}
