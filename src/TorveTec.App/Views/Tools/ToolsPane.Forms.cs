using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using TorveTec.App.ViewModels.Tools;

namespace TorveTec.App.Views.Tools;

public partial class ToolsPane : UserControl
{
    private partial class XamlViewBuilder
    {
        /// <summary>The Pages and Delete pages form: rotation, order, marks, the typed list and blank-page detection.</summary>
        public static object BuildPageEditorForm(System.IServiceProvider provider) => new StackPanel
        {
            Spacing = 12,
            Children =
            {
                Label("L.WithSelectedPages"),
                new WrapPanel
                {
                    Children =
                    {
                        IconButton("IconRotateLeft", "L.RotateLeft", "RotateLeftCommand"),
                        IconButton("IconRotateRight", "L.RotateRight", "RotateRightCommand"),
                        IconButton("IconMoveBefore", "L.MoveBefore", "MoveBeforeCommand"),
                        IconButton("IconMoveAfter", "L.MoveAfter", "MoveAfterCommand"),
                        IconButton("IconMarkDelete", "L.MarkForDeletion", "MarkCommand"),
                        IconButton("IconUnmark", "L.Unmark", "UnmarkCommand"),
                    },
                },
                new WrapPanel
                {
                    Children =
                    {
                        TextButton("L.SelectAll", "SelectAllCommand"),
                        TextButton("L.SelectNone", "SelectNoneCommand"),
                        IconButton("IconDetectBlank", "L.DetectBlank", "DetectBlankCommand"),
                        IconButton("IconReset", "L.Reset", "ResetCommand"),
                    },
                },
                new StackPanel
                {
                    Spacing = 5,
                    [!Visual.IsVisibleProperty] = new Binding("DeleteFocus"),
                    Children =
                    {
                        Label("L.DeletePagesList"),
                        new TextBox
                        {
                            [!TextBox.TextProperty] = new Binding("DeleteList") { Mode = BindingMode.TwoWay },
                            [!TextBox.PlaceholderTextProperty] = new Binding("L.DeletePagesExample"),
                        },
                        Secondary("MarkedLabel"),
                    },
                },
                Secondary("Notice"),
            },
        };

        /// <summary>The Watermark form: text or image, look, rotation, position, layer and pages.</summary>
        public static object BuildWatermarkForm(System.IServiceProvider provider) => new StackPanel
        {
            Spacing = 12,
            Children =
            {
                Label("L.WatermarkType"),
                new StackPanel
                {
                    Orientation = Orientation.Horizontal,
                    Spacing = 12,
                    Children = { Radio("WatermarkType", "IsText", "L.WatermarkTypeText"), Radio("WatermarkType", "IsImage", "L.WatermarkTypeImage") },
                },
                new StackPanel
                {
                    Spacing = 8,
                    [!Visual.IsVisibleProperty] = new Binding("IsText"),
                    Children =
                    {
                        Label("L.WatermarkText"),
                        new TextBox { [!TextBox.TextProperty] = new Binding("Text") { Mode = BindingMode.TwoWay } },
                        Tertiary("L.LatinCharactersOnly"),
                        Secondary("Notice"),
                        Label("L.WatermarkTypefaceAndSize"),
                        new ComboBox
                        {
                            HorizontalAlignment = HorizontalAlignment.Stretch,
                            [!SelectingItemsControl.SelectedIndexProperty] = new Binding("TypefaceIndex") { Mode = BindingMode.TwoWay },
                            Items = { Item("L.FontSans"), Item("L.FontSerif"), Item("L.FontMono") },
                        },
                        Check("IsBold", "L.BoldText"),
                        Number("FontSize", 4, 400),
                        Check("FitToWidth", "L.FitToPageWidth"),
                    },
                },
                new StackPanel
                {
                    Spacing = 8,
                    [!Visual.IsVisibleProperty] = new Binding("IsImage"),
                    Children =
                    {
                        Label("L.ImageFile"),
                        TextButton("L.ImageFile", "PickImageCommand"),
                        new Image { MaxHeight = 80, HorizontalAlignment = HorizontalAlignment.Left, [!Image.SourceProperty] = new Binding("ImagePreview") },
                        Secondary("ImageDetail"),
                        Label("L.ImageSize"),
                        Slider("ImageScalePercent", 1, 100),
                        Tertiary("L.ImageSizeHint"),
                    },
                },
                Label("L.ColorAndOpacity"),
                new ItemsControl
                {
                    [!ItemsControl.ItemsSourceProperty] = new Binding("Colors"),
                    ItemsPanel = new FuncTemplate<Panel?>(() => new WrapPanel()),
                    ItemTemplate = new FuncDataTemplate<ColorChoice>((_, _) => new RadioButton
                    {
                        Classes = { "swatch" },
                        GroupName = "WatermarkColor",
                        Margin = new Thickness(0, 0, 6, 6),
                        [!ToggleButton.IsCheckedProperty] = new Binding("IsSelected"),
                        [!Button.CommandProperty] = new Binding("Choose"),
                        [!Button.CommandParameterProperty] = new Binding("."),
                        Content = new Border { Width = 22, Height = 22, CornerRadius = new CornerRadius(4), [!Border.BackgroundProperty] = new Binding("Swatch") },
                    }),
                },
                new TextBox
                {
                    [!TextBox.TextProperty] = new Binding("CustomColor") { Mode = BindingMode.TwoWay },
                    [!TextBox.PlaceholderTextProperty] = new Binding("L.CustomColor"),
                },
                Label("L.Opacity"),
                Slider("OpacityPercent", 2, 100),
                Label("L.Rotation"),
                new ComboBox
                {
                    HorizontalAlignment = HorizontalAlignment.Stretch,
                    [!SelectingItemsControl.SelectedIndexProperty] = new Binding("RotationIndex") { Mode = BindingMode.TwoWay },
                    Items = { Item("L.RotationDiagonal"), Item("L.RotationHorizontal"), Item("L.RotationVertical"), Item("L.RotationCustom") },
                },
                Visible(Number("CustomRotation", -180, 180), "UsesCustomRotation"),
                Label("L.Position"),
                Radio("WatermarkPlacement", "IsTiled", "L.PositionTiled", "L.PositionTiledHint"),
                Radio("WatermarkPlacement", "IsOnPage", "L.PositionOnPage", "L.PositionOnPageHint"),
                Visible(new ItemsControl
                {
                    [!ItemsControl.ItemsSourceProperty] = new Binding("Positions"),
                    ItemsPanel = new FuncTemplate<Panel?>(() => new UniformGrid { Columns = 3 }),
                    ItemTemplate = new FuncDataTemplate<PositionCell>((_, _) => new RadioButton
                    {
                        GroupName = "WatermarkPosition",
                        FontSize = 11,
                        [!ToggleButton.IsCheckedProperty] = new Binding("IsSelected"),
                        [!Button.CommandProperty] = new Binding("Choose"),
                        [!Button.CommandParameterProperty] = new Binding("."),
                        [!ContentControl.ContentProperty] = new Binding("Label"),
                    }),
                }, "IsOnPage"),
                Label("L.MarginFromEdge"),
                Number("MarginMm", 0, 100),
                Label("L.Layer"),
                Check("IsBehind", "L.LayerBehind"),
                Tertiary("L.LayerHint"),
                Label("L.WatermarkPages"),
                Check("OnlySelectedPages", "L.PagesSelectedOnly"),
                Tertiary("L.PreviewOnEveryPage"),
                Visible(Secondary("L.WatermarkKeepsPasswordBody"), "KeepsPassword"),
                Visible(Secondary("L.WatermarkDropsRestrictionsBody"), "DropsRestrictions"),
            },
        };

        /// <summary>The Decrypt form: the document's password.</summary>
        public static object BuildDecryptForm(System.IServiceProvider provider) => new StackPanel
        {
            Spacing = 5,
            Children =
            {
                Label("L.Password"),
                new TextBox { PasswordChar = '•', [!TextBox.TextProperty] = new Binding("Password") { Mode = BindingMode.TwoWay } },
            },
        };

        /// <summary>The Extract images form: the minimum size, search again, and select all or none.</summary>
        public static object BuildImageForm(System.IServiceProvider provider) => new StackPanel
        {
            Spacing = 8,
            Children =
            {
                Label("L.MinimumSize"),
                Number("MinimumSize", 0, 4000),
                Tertiary("L.MinimumSizeHint"),
                new WrapPanel { Children = { TextButton("L.SearchImages", "SearchCommand"), TextButton("L.SelectAll", "ToggleAllCommand") } },
                Tertiary("L.JpegUntouched"),
            },
        };

        /// <summary>
        /// The argument is a binding path, not the text itself, so every label gets its text from
        /// the data context.
        /// </summary>
        private static TextBlock Label(string path) => new() { Classes = { "label" }, [!TextBlock.TextProperty] = new Binding(path) };

        /// <summary>
        /// The same path drives the text and the visibility, so a null or empty string hides the
        /// block and it takes no spacing in the panel.
        /// </summary>
        private static TextBlock Secondary(string path) => new()
        {
            Classes = { "secondary" },
            [!TextBlock.TextProperty] = new Binding(path),
            [!Visual.IsVisibleProperty] = new Binding(path) { Converter = StringConverters.IsNotNullOrEmpty },
        };

        /// <summary>
        /// Unlike Secondary, this block stays visible when its text is empty and still takes a slot
        /// in the panel's spacing.
        /// </summary>
        private static TextBlock Tertiary(string path) => new() { Classes = { "tertiary" }, [!TextBlock.TextProperty] = new Binding(path) };

        /// <summary>
        /// Returns the same control so it can sit inline in a Children initializer. This IsVisible
        /// binding replaces any the control already has, so a Secondary passed here shows on the
        /// flag alone, even when its text is empty.
        /// </summary>
        private static Control Visible(Control control, string path)
        {
            control.Bind(Visual.IsVisibleProperty, new Binding(path));
            return control;
        }

        /// <summary>
        /// Two-way, so ticking the box writes back to the bound property; the label is a binding
        /// path as well.
        /// </summary>
        private static CheckBox Check(string path, string label) => new()
        {
            [!ToggleButton.IsCheckedProperty] = new Binding(path) { Mode = BindingMode.TwoWay },
            [!ContentControl.ContentProperty] = new Binding(label),
        };

        /// <summary>
        /// Buttons sharing a group name uncheck one another, and the two-way binding writes false
        /// back to the property of the one that was unchecked. An empty Panel takes the hint's
        /// place when there is none, so the content always has two children.
        /// </summary>
        private static RadioButton Radio(string group, string path, string label, string? hint = null) => new()
        {
            GroupName = group,
            [!ToggleButton.IsCheckedProperty] = new Binding(path) { Mode = BindingMode.TwoWay },
            Content = new StackPanel
            {
                Children =
                {
                    new TextBlock { [!TextBlock.TextProperty] = new Binding(label) },
                    hint is null ? new Panel() : Tertiary(hint),
                },
            },
        };

        /// <summary>
        /// ComboBox selection is bound by index, so the order of the items passed in must match the
        /// index the bound property expects, as with TypefaceIndex and RotationIndex.
        /// </summary>
        private static ComboBoxItem Item(string path) => new() { [!ContentControl.ContentProperty] = new Binding(path) };

        /// <summary>
        /// NumericUpDown works in decimal, so the double limits are cast. The value is held within
        /// the limits, such as 4 to 400 for FontSize, and is shown with no decimals.
        /// </summary>
        private static NumericUpDown Number(string path, double minimum, double maximum) => new()
        {
            Minimum = (decimal)minimum,
            Maximum = (decimal)maximum,
            Increment = 1,
            FormatString = "0",
            HorizontalAlignment = HorizontalAlignment.Left,
            Width = 140,
            [!NumericUpDown.ValueProperty] = new Binding(path) { Mode = BindingMode.TwoWay },
        };

        /// <summary>
        /// No tick snapping is set, so the bound value can land between whole numbers, for example
        /// 37.5 for OpacityPercent.
        /// </summary>
        private static Slider Slider(string path, double minimum, double maximum) => new()
        {
            Minimum = minimum,
            Maximum = maximum,
            [!RangeBase.ValueProperty] = new Binding(path) { Mode = BindingMode.TwoWay },
        };

        /// <summary>
        /// The right and bottom margins keep buttons apart when a WrapPanel moves them onto the
        /// next line.
        /// </summary>
        private static Button TextButton(string label, string command) => new()
        {
            Margin = new Thickness(0, 0, 6, 6),
            [!ContentControl.ContentProperty] = new Binding(label),
            [!Button.CommandProperty] = new Binding(command),
        };

        /// <summary>A button with its icon and a label, such as the page editor's toolbar.</summary>
        private static Button IconButton(string icon, string label, string command) => new()
        {
            Classes = { "icon" },
            Margin = new Thickness(0, 0, 6, 6),
            [!Button.CommandProperty] = new Binding(command),
            Content = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 6,
                Children =
                {
                    new Image { Classes = { "ico" }, [!Image.SourceProperty] = new DynamicResourceExtension(icon) },
                    new TextBlock { [!TextBlock.TextProperty] = new Binding(label), VerticalAlignment = VerticalAlignment.Center },
                },
            },
        };
    }
}
