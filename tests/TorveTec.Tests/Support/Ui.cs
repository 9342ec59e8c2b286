using Avalonia;
using Avalonia.Headless;
using Microsoft.Extensions.DependencyInjection;
using TorveTec.App;
using TorveTec.App.Services;
using TorveTec.App.ViewModels;
using TorveTec.App.ViewModels.Tools;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TorveTec.Tests.Support;

/// <summary>
/// The real App on Avalonia's headless platform, drawn with Skia, its settings in a file of its
/// own. Every test that touches Avalonia runs on its UI thread through <see cref="Run"/>.
/// </summary>
internal static class Ui
{
    private static readonly Lazy<HeadlessUnitTestSession> Session = new(() =>
    {
        SettingsStore.Path = Path.Combine(TestPdf.Folder(), "settings.json");
        return HeadlessUnitTestSession.StartNew(typeof(Ui));
    });

    public static AppBuilder BuildAvaloniaApp() =>
        AppBuilder.Configure<TorveTec.App.App>().UseSkia().UseHeadless(new AvaloniaHeadlessPlatformOptions { UseHeadlessDrawing = false });

    public static void Run(Func<Task> test) => Session.Value.Dispatch(async () => { await test(); return 0; }, CancellationToken.None).GetAwaiter().GetResult();

    public static void Run(Action test) => Run(() => { test(); return Task.CompletedTask; });

    /// <summary>Waits, letting the UI thread work, until <paramref name="condition"/> holds (10 s at most).</summary>
    public static async Task Until(Func<bool> condition)
    {
        for (var waited = 0; !condition() && waited < 10_000; waited += 20) await Task.Delay(20);
        Assert.True(condition(), "timed out");
    }

    /// <summary>The main window with a document open and the tool of that card open on it.</summary>
    public static async Task<(MainViewModel Main, T Panel)> OpenTool<T>(ToolEntry tool, string pdf, FakeDialogs dialogs, string? password = null) where T : ToolPanel
    {
        var vm = Main(dialogs);
        await vm.OpenFileAsync(pdf, password);
        vm.Tools.OpenToolCommand.Execute(vm.Tools.Cards.Single(card => card.Entry == tool));
        return (vm, (T)vm.Tools.Active!);
    }

    /// <summary>A main view model as the program composes it, attached to a window's services.</summary>
    public static MainViewModel Main(FakeDialogs? dialogs = null, IShellService? shell = null, IPrintService? printer = null)
    {
        var vm = Composition.Build().GetRequiredService<MainViewModel>();
        vm.Attach(new TopLevelServices(dialogs ?? new FakeDialogs(), shell ?? new NullShellService(), true, null, printer ?? new NullPrintService()));
        return vm;
    }
}

/// <summary>Pickers that answer what the test queued, in order; an empty queue is a cancelled picker.</summary>
internal sealed class FakeDialogs : IFileDialogs
{
    public Queue<object?> Answers { get; } = new();

    public FakeDialogs(params object?[] answers)
    {
        foreach (var answer in answers) Answers.Enqueue(answer);
    }

    private T? Next<T>() => Answers.TryDequeue(out var answer) ? (T?)answer : default;

    public Task<string?> PickPdfAsync() => Task.FromResult(Next<string>());
    public Task<IReadOnlyList<string>> PickPdfsAsync() => Task.FromResult(Next<IReadOnlyList<string>>() ?? []);
    public Task<PickedFile?> PickImageAsync() => Task.FromResult(Next<PickedFile>());
    public Task<string?> PickFolderAsync() => Task.FromResult(Next<string>());

    public Task<SaveFolder?> PickSaveFolderAsync() =>
        Task.FromResult(Next<string>() is { } folder ? new SaveFolder(Path.GetFileName(folder), folder, name => Task.FromResult<Stream>(File.Create(Path.Combine(folder, name)))) : null);

    public Task<SaveTarget?> PickSaveTargetAsync(string suggestedName, string extension, string mimeType) =>
        Task.FromResult(Next<string>() is { } path ? new SaveTarget(Path.GetFileName(path), path, path, () => Task.FromResult<Stream>(File.Create(path))) : null);
}
