/*
 * Builds the whole tools pane in code as a stack of overlapping areas, each shown or hidden by a
 * boolean property on the DataContext. The tool area is a two-column grid: a scrolling form column
 * on the left, and a page or image grid on the right. The form column binds to the Active tool
 * object and picks a form by Active's runtime type through data templates. Run, error and status
 * elements below the form also read from Active.
 */
using System;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia;
using TorveTec.App.Controls;
using TorveTec.App.ViewModels.Tools;
using TorveTec.App.Views.Compare;

namespace TorveTec.App.Views.Tools;

public partial class ToolsPane : UserControl
{
    /// <summary>
    /// The pane builds its whole tree in code and passes no service provider, so every tool view
    /// below is built with a null provider. Its DataContext is the <see cref="ToolsViewModel"/>.
    /// </summary>
    public ToolsPane() => BuildToolsLayout(null!, this);

    /// <summary>
    /// serviceProvider is passed to most form builders, but the constructor supplies null, and the
    /// encrypt form builder takes none.
    /// </summary>
    private static void BuildToolsLayout(IServiceProvider serviceProvider, ToolsPane pane)
    {
        // One area at a time: the cards, an open tool, the progress and result, or Compare.
        var areas = new Panel();
        // A Panel puts every child in the same cell, so the areas overlap and each depends on its
        // bound IsVisible to stay out of the way.
        pane.Content = areas;

        areas.Children.Add(Visible(new ScrollViewer { Content = new ToolCardsView { Margin = new Thickness(20) } }, "ShowsCards"));
        areas.Children.Add(Visible(new ToolResultView(), "ShowsResultArea"));
        // The compare views take their own view models; the panel around each keeps the pane's.
        areas.Children.Add(Visible(new Panel { Children = { new CompareSelectionView { [!DataContextProperty] = new Binding("CompareSelection") } } }, "ShowsCompareSelection"));
        areas.Children.Add(Visible(new Panel { Children = { new CompareResultView { [!DataContextProperty] = new Binding("Comparison") } } }, "ShowsCompareResult"));

        // Column 0 has a fixed width of 380 for the form, and column 1 takes the remaining width
        // for the grids.
        var tool = new Grid { ColumnDefinitions = new ColumnDefinitions("380,*") };
        areas.Children.Add(Visible(tool, "ShowsPanel"));
        var root = new StackPanel { Spacing = 14, Margin = new Thickness(20) };
        tool.Children.Add(new ScrollViewer { Content = root });

        // Each tool turns reordering on or off through Active.AllowsReorder.
        var grid = new PageThumbnailGrid { [!PageThumbnailGrid.AllowReorderProperty] = new Binding("Active.AllowsReorder") };
        tool.Children.Add(Visible(grid, "ShowsPageGrid"));
        tool.Children.Add(Visible(new ImageGridView(), "ShowsImageGrid"));
        // tool.Children[^1] is the ImageGridView added just above, so both grids share column 1,
        // while the ScrollViewer stays in the default column 0.
        Grid.SetColumn(grid, 1);
        Grid.SetColumn(tool.Children[^1], 1);

        var back = new Button { Classes = { "subtle" }, [!ContentControl.ContentProperty] = new Binding("Strings.BackToTools") };
        back.Bind(Button.CommandProperty, new Binding("BackToToolsCommand"));
        root.Children.Add(back);

        var header = new StackPanel { Spacing = 2 };
        root.Children.Add(header);

        var title = new TextBlock();
        title.Bind(TextBlock.TextProperty, new Binding("Active.Title"));
        title.Classes.Add("section");
        header.Children.Add(title);

        var description = new TextBlock { TextWrapping = TextWrapping.Wrap };
        description.Bind(TextBlock.TextProperty, new Binding("Active.Hint"));
        description.Classes.Add("secondary");
        header.Children.Add(description);

        var toolContent = new ContentControl();
        // Content is the Active object itself, and the templates below match its runtime type, so
        // each new tool type needs an entry here to get a form.
        toolContent.Bind(ContentControl.ContentProperty, new Binding("Active"));
        // Each template ignores its arguments and builds a fresh form, which takes Active as its
        // DataContext from the presented content.
        toolContent.DataTemplates.Add(new FuncDataTemplate<SplitPanel>((_, _) => (Control)XamlViewBuilder.BuildSplitForm(serviceProvider)));
        toolContent.DataTemplates.Add(new FuncDataTemplate<PageEditorPanel>((_, _) => (Control)XamlViewBuilder.BuildPageEditorForm(serviceProvider)));
        toolContent.DataTemplates.Add(new FuncDataTemplate<WatermarkPanel>((_, _) => (Control)XamlViewBuilder.BuildWatermarkForm(serviceProvider)));
        toolContent.DataTemplates.Add(new FuncDataTemplate<EncryptPanel>((_, _) => XamlViewBuilder.BuildPasswordProtectionForm()));
        toolContent.DataTemplates.Add(new FuncDataTemplate<DecryptPanel>((_, _) => (Control)XamlViewBuilder.BuildDecryptForm(serviceProvider)));
        toolContent.DataTemplates.Add(new FuncDataTemplate<ImagePanel>((_, _) => (Control)XamlViewBuilder.BuildImageForm(serviceProvider)));
        root.Children.Add(toolContent);

        var errorText = new TextBlock { TextWrapping = TextWrapping.Wrap };
        errorText.Bind(TextBlock.TextProperty, new Binding("Active.Error"));
        // The error line is hidden when Active.Error is null or empty, so it takes up no space
        // then.
        errorText.Bind(IsVisibleProperty, new Binding("Active.Error") { Converter = StringConverters.IsNotNullOrEmpty });
        // The colour comes from a theme resource observable and follows later resource changes.
        errorText.Bind(TextBlock.ForegroundProperty, errorText.GetResourceObservable("DravonixCritical"));
        root.Children.Add(errorText);

        var runButton = new Button();
        runButton.Classes.Add("accent");
        // Enabling comes from CanRun, separately from the command binding below.
        runButton.Bind(IsEnabledProperty, new Binding("Active.CanRun"));
        runButton.HorizontalAlignment = HorizontalAlignment.Stretch;
        runButton.HorizontalContentAlignment = HorizontalAlignment.Center;
        runButton.Padding = new Avalonia.Thickness(0, 9, 0, 9);
        runButton.Bind(Button.CommandProperty, new Binding("Active.RunCommand"));
        runButton.Bind(ContentControl.ContentProperty, new Binding("Active.ActionLabel"));
        root.Children.Add(runButton);

        var statusText = new TextBlock { TextWrapping = TextWrapping.Wrap };
        statusText.Bind(TextBlock.TextProperty, new Binding("Active.Summary"));
        statusText.Classes.Add("tertiary");
        root.Children.Add(statusText);
    }

    /// <summary>
    /// Binds IsVisible to a boolean path on the inherited DataContext and returns the same control,
    /// so it can be wrapped inline where it is added.
    /// </summary>
    private static Control Visible(Control control, string path)
    {
        control.Bind(IsVisibleProperty, new Binding(path));
        return control;
    }
}
