/*
 * Builds the password-protection form as an Avalonia control tree in code rather than markup, and
 * returns it unattached. The form has five blocks: the open password with a strength meter, the
 * repeated password with a mismatch notice, a collapsible block with an owner password and three
 * permission checkboxes, and a caution box. Two-way bindings carry typed text and checkbox state
 * into the view model. One-way bindings carry strength, labels, mismatch visibility and the
 * owner-box enabled state back out. Each call creates a fresh tree, and no state is shared between
 * calls.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;

namespace TorveTec.App.Views.Tools;

public partial class ToolsPane : UserControl
{
    private partial class XamlViewBuilder
    {
        /// <summary>
        /// Builds the password-protection form in code. Every binding is a path resolved against
        /// the DataContext inherited at runtime, so the view model must expose Password,
        /// Repeated, StrengthLevel, StrengthLabel, ShowMismatch, UseOwnerPassword, OwnerPassword,
        /// the three Allow flags and an L object; a misspelled path fails silently and leaves the
        /// control blank. The pane shows the panel's error.
        /// </summary>
        public static Control BuildPasswordProtectionForm()
        {
            // The outer panel's spacing of 12 separates the groups, while each inner group uses
            // smaller spacing. The returned panel has no parent, so the caller must insert it into
            // a tree before the inherited DataContext reaches these bindings.
            return new StackPanel
            {
                Spacing = 12,
                Children =
                {
                    new StackPanel
                    {
                        // The first group stacks the open-password label, its entry box, the
                        // strength row and the strength caption, 5 units apart.
                        Spacing = 5,
                        Children =
                        {
                            new TextBlock
                            {
                                // The "label" entry is only a style class, so its look depends on
                                // whatever style selector matches it. The text itself comes from
                                // the L object, so the view holds no literal wording.
                                Classes = { "label" },
                                [!TextBlock.TextProperty] = new Binding("L.OpenPassword"),
                            },
                            new TextBox
                            {
                                PasswordChar = '•',
                                [!TextBox.TextProperty] = new Binding("Password") { Mode = BindingMode.TwoWay },
                            },
                            new Grid
                            {
                                ColumnDefinitions = new ColumnDefinitions("Auto,*"),
                                ColumnSpacing = 8,
                                Margin = new Thickness(0, 2, 0, 0),
                                Children =
                                {
                                    new TextBlock
                                    {
                                        // The Auto column is sized to the Strength caption, and
                                        // the star column gives the bar all remaining width. The
                                        // bar's range is 0 to 4, so a StrengthLevel of 2 fills
                                        // half the bar and 4 fills it completely. Height 4 draws
                                        // it as a thin strip.
                                        [Grid.ColumnProperty] = 0,
                                        Classes = { "tertiary" },
                                        VerticalAlignment = VerticalAlignment.Center,
                                        [!TextBlock.TextProperty] = new Binding("L.Strength"),
                                    },
                                    new ProgressBar
                                    {
                                        [Grid.ColumnProperty] = 1,
                                        Minimum = 0,
                                        Maximum = 4,
                                        Height = 4,
                                        VerticalAlignment = VerticalAlignment.Center,
                                        [!ProgressBar.ValueProperty] = new Binding("StrengthLevel"),
                                    },
                                },
                            },
                            new TextBlock
                            {
                                Classes = { "tertiary" },
                                HorizontalAlignment = HorizontalAlignment.Right,
                                [!TextBlock.TextProperty] = new Binding("StrengthLabel"),
                            },
                        },
                    },
                    new StackPanel
                    {
                        Spacing = 5,
                        Children =
                        {
                            new TextBlock
                            {
                                // The repeat group sends its text to Repeated, but the view never
                                // compares it with Password. The mismatch line appears only when
                                // the view model sets ShowMismatch. Its foreground uses a dynamic
                                // resource, so the brush is looked up by key and follows theme
                                // changes.
                                Classes = { "label" },
                                [!TextBlock.TextProperty] = new Binding("L.RepeatPassword"),
                            },
                            new TextBox
                            {
                                PasswordChar = '•',
                                [!TextBox.TextProperty] = new Binding("Repeated") { Mode = BindingMode.TwoWay },
                            },
                            new TextBlock
                            {
                                FontSize = 12,
                                [!TextBlock.TextProperty] = new Binding("L.PasswordsDoNotMatch"),
                                [!TextBlock.ForegroundProperty] = new DynamicResourceExtension("DravonixCritical"),
                                [!Visual.IsVisibleProperty] = new Binding("ShowMismatch"),
                            },
                        },
                    },
                    new Expander
                    {
                        [!Expander.HeaderProperty] = new Binding("L.AdvancedOptions"),
                        Content = new StackPanel
                        {
                            Spacing = 8,
                            Margin = new Thickness(0, 6, 0, 0),
                            Children =
                            {
                                new CheckBox
                                {
                                    // UseOwnerPassword drives both this checkbox, two-way, and the
                                    // owner box's IsEnabled, one-way. Unchecking it disables the
                                    // box but leaves OwnerPassword bound, so any text already
                                    // typed stays in the view model unless the view model clears
                                    // it. Each permission checkbox writes straight to its own
                                    // Allow flag.
                                    [!CheckBox.IsCheckedProperty] = new Binding("UseOwnerPassword") { Mode = BindingMode.TwoWay },
                                    [!ContentControl.ContentProperty] = new Binding("L.AddOwnerPassword"),
                                },
                                new TextBox
                                {
                                    PasswordChar = '•',
                                    [!InputElement.IsEnabledProperty] = new Binding("UseOwnerPassword"),
                                    [!TextBox.TextProperty] = new Binding("OwnerPassword") { Mode = BindingMode.TwoWay },
                                },
                                new CheckBox
                                {
                                    [!CheckBox.IsCheckedProperty] = new Binding("AllowPrinting") { Mode = BindingMode.TwoWay },
                                    [!ContentControl.ContentProperty] = new Binding("L.PermitPrint"),
                                },
                                new CheckBox
                                {
                                    [!CheckBox.IsCheckedProperty] = new Binding("AllowCopy") { Mode = BindingMode.TwoWay },
                                    [!ContentControl.ContentProperty] = new Binding("L.PermitCopy"),
                                },
                                new CheckBox
                                {
                                    [!CheckBox.IsCheckedProperty] = new Binding("AllowModify") { Mode = BindingMode.TwoWay },
                                    [!ContentControl.ContentProperty] = new Binding("L.PermitModify"),
                                },
                            },
                        },
                    },
                    new Border
                    {
                        Classes = { "infobar" },
                        [!Border.BackgroundProperty] = new DynamicResourceExtension("DravonixCautionBackground"),
                        [!Border.BorderBrushProperty] = new DynamicResourceExtension("DravonixCautionStroke"),
                        Child = new StackPanel
                        {
                            Spacing = 3,
                            Children =
                            {
                                new TextBlock
                                {
                                    // The caution box gets its background and border from dynamic
                                    // resources, so both track the active theme. It has no
                                    // visibility binding, so it shows whenever the form is
                                    // displayed. The title is semi-bold at size 14, and the body
                                    // uses the "secondary" style class.
                                    FontWeight = FontWeight.SemiBold,
                                    FontSize = 14,
                                    [!TextBlock.TextProperty] = new Binding("L.EncryptWarningTitle"),
                                },
                                new TextBlock
                                {
                                    Classes = { "secondary" },
                                    [!TextBlock.TextProperty] = new Binding("L.EncryptWarningBody"),
                                },
                            },
                        },
                    },
                },
            };
        }
    }
}
