using System;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Layout;
using Avalonia.Media;
using TorveTec.App.ViewModels.Tools;

namespace TorveTec.App.Views.Tools;

public partial class ToolsPane : UserControl
{
    /// <summary>
    /// The pane builds its whole tree in code and passes no service provider, so every tool view
    /// below is built with a null provider.
    /// </summary>
    public ToolsPane() => BuildToolsLayout(null, this);

    private static void BuildToolsLayout(IServiceProvider serviceProvider, ToolsPane pane)
    {
        var root = new StackPanel { Spacing = 14 };
        pane.Content = root;

        var header = new StackPanel { Spacing = 2 };
        header.Bind(IsVisibleProperty, new Binding("HasSelectedTool"));
        root.Children.Add(header);

        var title = new TextBlock();
        title.Bind(TextBlock.TextProperty, new Binding("SelectedTool.Title"));
        title.Classes.Add("section");
        header.Children.Add(title);

        var description = new TextBlock();
        description.Bind(TextBlock.TextProperty, new Binding("SelectedTool.Description"));
        description.Classes.Add("secondary");
        header.Children.Add(description);

        var toolContent = new ContentControl();
        // The tool view model itself is the content; the data templates below pick its settings
        // view by its runtime type, and a type with no matching template gets no settings view
        // from them.
        toolContent.Bind(ContentControl.ContentProperty, new Binding("SelectedTool"));
        toolContent.Bind(IsVisibleProperty, new Binding("HasSelectedTool"));
        toolContent.DataTemplates.Add(new FuncDataTemplate<SplitPanel>((_, _) => (Control)XamlViewBuilder.BuildRootPanel(serviceProvider)));
        toolContent.DataTemplates.Add(new FuncDataTemplate<PageEditorPanel>((_, _) => (Control)XamlViewBuilder.Build_2(serviceProvider)));
        toolContent.DataTemplates.Add(new FuncDataTemplate<WatermarkPanel>((_, _) => (Control)XamlViewBuilder.Build_3(serviceProvider)));
        toolContent.DataTemplates.Add(new FuncDataTemplate<EncryptPanel>((_, _) => (Control)XamlViewBuilder.Build_8(serviceProvider)));
        toolContent.DataTemplates.Add(new FuncDataTemplate<DecryptPanel>((_, _) => (Control)XamlViewBuilder.Build_9(serviceProvider)));
        toolContent.DataTemplates.Add(new FuncDataTemplate<ImagePanel>((_, _) => (Control)XamlViewBuilder.Build_10(serviceProvider)));
        root.Children.Add(toolContent);

        var cautionBar = new Border();
        cautionBar.Classes.Add("infobar");
        // The notice shows only when the tool has a non-empty warning, so tools with a null or
        // empty warning leave no empty bar behind.
        cautionBar.Bind(IsVisibleProperty, new Binding("SelectedTool.Warning") { Converter = StringConverters.IsNotNullOrEmpty });
        // Binding to resource observables rather than reading the resources once lets the colours
        // follow later resource changes such as a theme switch.
        cautionBar.Bind(Border.BackgroundProperty, cautionBar.GetResourceObservable("DravonixCautionBackground"));
        cautionBar.Bind(Border.BorderBrushProperty, cautionBar.GetResourceObservable("DravonixCautionStroke"));
        root.Children.Add(cautionBar);

        var cautionText = new TextBlock();
        cautionText.Bind(TextBlock.TextProperty, new Binding("SelectedTool.Warning"));
        cautionText.Classes.Add("secondary");
        cautionText.TextWrapping = TextWrapping.Wrap;
        cautionBar.Child = cautionText;

        var runButton = new Button();
        runButton.Classes.Add("accent");
        runButton.Bind(IsVisibleProperty, new Binding("HasSelectedTool"));
        // Enablement comes from CanRun, which also covers the case where RunCommand is unset.
        runButton.Bind(IsEnabledProperty, new Binding("SelectedTool.CanRun"));
        runButton.HorizontalAlignment = HorizontalAlignment.Stretch;
        runButton.HorizontalContentAlignment = HorizontalAlignment.Center;
        runButton.Padding = new Avalonia.Thickness(0, 9, 0, 9);
        runButton.Bind(Button.CommandProperty, new Binding("SelectedTool.RunCommand"));
        runButton.Bind(ContentControl.ContentProperty, new Binding("SelectedTool.RunLabel"));
        root.Children.Add(runButton);

        var statusText = new TextBlock();
        statusText.Bind(TextBlock.TextProperty, new Binding("Status.Message"));
        statusText.Classes.Add("tertiary");
        // The status line shares the header's visibility rule, so a message stays hidden while no
        // tool is selected.
        statusText.Bind(IsVisibleProperty, new Binding("HasSelectedTool"));
        root.Children.Add(statusText);
    }
}
