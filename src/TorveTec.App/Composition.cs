/*
 * Registers the conversion and merge services, the PDF tools, a toolbox over them and the view
 * models as singletons, then lets an optional platform callback add its own registrations before
 * the provider is built.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using TorveTec.Core.Services;
using TorveTec.App.Services;
using TorveTec.App.ViewModels;
using TorveTec.Core.Tools;
using TorveTec.Core.Tools.Abstractions;

namespace TorveTec.App;

public static class Composition
{
    public static IServiceProvider Build(Action<IServiceCollection>? platform = null)
    {
        var services = new ServiceCollection();
        services.AddSingleton<ConversionService>();
        services.AddSingleton<PdfMergeService>();

        // TorveTec.Core tools (Split, Page Editor, Watermark, Encrypt, Decrypt,
        // Image Extract, Compare).
        services.AddSingleton<IPdfTool, SplitTool>();
        services.AddSingleton<IPdfTool, PageEditorTool>();
        services.AddSingleton<IPdfTool, WatermarkTool>();
        services.AddSingleton<IPdfTool, EncryptTool>();
        services.AddSingleton<IPdfTool, DecryptTool>();
        services.AddSingleton<IPdfTool, ImageExtractTool>();
        services.AddSingleton<IPdfTool, TorveTec.Core.Compare.ComparePdfTool>();
        // The toolbox gets every IPdfTool registered above, in registration order.
        services.AddSingleton(provider => new PdfToolbox(provider.GetServices<IPdfTool>()));

        services.AddSingleton<ToolsViewModel>();
        services.AddSingleton<MainViewModel>();
        // Fallback updater; a later IUpdateService registration wins when a single one is
        // resolved.
        services.AddSingleton<IUpdateService>(_ => new NullUpdateService());

        // Runs after the defaults so platform registrations override them.
        platform?.Invoke(services);

        return services.BuildServiceProvider();
    }
}
