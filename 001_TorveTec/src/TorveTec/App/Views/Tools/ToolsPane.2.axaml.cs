using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media;

namespace TorveTec.App.Views.Tools;

public partial class ToolsPane : UserControl
{
    private partial class XamlViewBuilder
    {
        public static object BuildRootPanel(System.IServiceProvider provider)
        {
            // Builds the split-settings section in code: four mode radio buttons in a card, an
            // input panel for the range mode, one for the size mode, and a warning line. All
            // bindings are path-based, so they resolve against whatever DataContext the returned
            // control inherits; the provider argument is not read here.
            var root = new StackPanel
            {
                Spacing = 12,
                Children =
                {
                    new Border
                    {
                        // The "card" class supplies the frame styling; only the padding is set
                        // locally.
                        Classes = { "card" },
                        Padding = new Thickness(6, 6, 6, 6),
                        Child = new StackPanel
                        {
                            Children =
                            {
                                new RadioButton
                                {
                                    // All four buttons share this group name, so checking one
                                    // unchecks the others. Each IsChecked is bound two-way to its
                                    // own boolean, which means the view model sees the newly
                                    // checked flag go true and the previous one go false as
                                    // separate writes.
                                    GroupName = "SplitMode",
                                    Padding = new Thickness(8, 6, 8, 6),
                                    [!ToggleButton.IsCheckedProperty] = new Binding("IsSplitByRanges") { Mode = BindingMode.TwoWay },
                                    Content = new StackPanel
                                    {
                                        Spacing = 1,
                                        Children =
                                        {
                                            new TextBlock
                                            {
                                                // Mode titles and descriptions bind through the
                                                // Strings object rather than literal text, so a new
                                                // mode needs matching Label and Description entries
                                                // there.
                                                [!TextBlock.TextProperty] = new Binding("Strings.SplitByRangesLabel"),
                                                FontWeight = FontWeight.SemiBold
                                            },
                                            new TextBlock
                                            {
                                                [!TextBlock.TextProperty] = new Binding("Strings.SplitByRangesDescription"),
                                                Classes = { "secondary" }
                                            }
                                        }
                                    }
                                },
                                new RadioButton
                                {
                                    GroupName = "SplitMode",
                                    Padding = new Thickness(8, 6, 8, 6),
                                    [!ToggleButton.IsCheckedProperty] = new Binding("IsSplitBySize") { Mode = BindingMode.TwoWay },
                                    Content = new StackPanel
                                    {
                                        Spacing = 1,
                                        Children =
                                        {
                                            new TextBlock
                                            {
                                                // This title key is reused as the heading of the
                                                // size input panel further down, so renaming it
                                                // changes both places.
                                                [!TextBlock.TextProperty] = new Binding("Strings.SplitBySizeLabel"),
                                                FontWeight = FontWeight.SemiBold
                                            },
                                            new TextBlock
                                            {
                                                [!TextBlock.TextProperty] = new Binding("Strings.SplitBySizeDescription"),
                                                Classes = { "secondary" }
                                            }
                                        }
                                    }
                                },
                                new RadioButton
                                {
                                    GroupName = "SplitMode",
                                    Padding = new Thickness(8, 6, 8, 6),
                                    [!ToggleButton.IsCheckedProperty] = new Binding("IsSplitEveryPage") { Mode = BindingMode.TwoWay },
                                    Content = new StackPanel
                                    {
                                        Spacing = 1,
                                        Children =
                                        {
                                            new TextBlock
                                            {
                                                // Every-page mode has no extra input panel; only the
                                                // range and size modes reveal fields below.
                                                [!TextBlock.TextProperty] = new Binding("Strings.SplitEveryPageLabel"),
                                                FontWeight = FontWeight.SemiBold
                                            },
                                            new TextBlock
                                            {
                                                [!TextBlock.TextProperty] = new Binding("Strings.SplitEveryPageDescription"),
                                                Classes = { "secondary" }
                                            }
                                        }
                                    }
                                },
                                new RadioButton
                                {
                                    GroupName = "SplitMode",
                                    Padding = new Thickness(8, 6, 8, 6),
                                    [!ToggleButton.IsCheckedProperty] = new Binding("IsSplitByBookmarks") { Mode = BindingMode.TwoWay },
                                    Content = new StackPanel
                                    {
                                        Spacing = 1,
                                        Children =
                                        {
                                            new TextBlock
                                            {
                                                // Bookmark mode likewise shows no input panel of its
                                                // own.
                                                [!TextBlock.TextProperty] = new Binding("Strings.SplitByBookmarksLabel"),
                                                FontWeight = FontWeight.SemiBold
                                            },
                                            new TextBlock
                                            {
                                                [!TextBlock.TextProperty] = new Binding("Strings.SplitByBookmarksDescription"),
                                                Classes = { "secondary" }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    },
                    new StackPanel
                    {
                        [!Visual.IsVisibleProperty] = new Binding("IsSplitByRanges"),
                        Spacing = 5,
                        Children =
                        {
                            new TextBlock
                            {
                                // This panel is shown only while IsSplitByRanges is true, so its
                                // text box keeps its bound value while hidden rather than being
                                // cleared on mode switch.
                                [!TextBlock.TextProperty] = new Binding("Strings.SplitRangesLabel"),
                                Classes = { "label" }
                            },
                            new TextBox
                            {
                                [!TextBox.TextProperty] = new Binding("SplitRangesText") { Mode = BindingMode.TwoWay },
                                PlaceholderText = "1-3, 4-8, 9-12"
                            },
                            new TextBlock
                            {
                                [!TextBlock.TextProperty] = new Binding("Strings.SplitRangesHint"),
                                Classes = { "tertiary" }
                            }
                        }
                    },
                    new StackPanel
                    {
                        [!Visual.IsVisibleProperty] = new Binding("IsSplitBySize"),
                        Spacing = 5,
                        Children =
                        {
                            new TextBlock
                            {
                                // Shown only while IsSplitBySize is true. The heading repeats the
                                // mode label instead of a separate field label.
                                [!TextBlock.TextProperty] = new Binding("Strings.SplitBySizeLabel"),
                                Classes = { "label" }
                            },
                            new Grid
                            {
                                ColumnSpacing = 8,
                                ColumnDefinitions = new ColumnDefinitions { new ColumnDefinition(GridLength.Auto), new ColumnDefinition(new GridLength(1, GridUnitType.Star)) },
                                Children =
                                {
                                    new NumericUpDown
                                    {
                                        // The spinner clamps user input to whole values from 1 to
                                        // 500, and FormatString "0" hides decimals, so for example
                                        // typing 12.7 displays as 13 while the bound
                                        // SplitChunkSizeMb receives whatever decimal the control
                                        // holds. The bounds are parsed with the invariant culture
                                        // so the same numbers apply under any UI locale. The fixed
                                        // width of 118 keeps the star column for the unit label
                                        // stable.
                                        [Grid.ColumnProperty] = 0,
                                        Width = 118,
                                        Minimum = decimal.Parse("1", System.Globalization.CultureInfo.InvariantCulture),
                                        Maximum = decimal.Parse("500", System.Globalization.CultureInfo.InvariantCulture),
                                        Increment = decimal.Parse("1", System.Globalization.CultureInfo.InvariantCulture),
                                        FormatString = "0",
                                        [!NumericUpDown.ValueProperty] = new Binding("SplitChunkSizeMb") { Mode = BindingMode.TwoWay }
                                    },
                                    new TextBlock
                                    {
                                        [Grid.ColumnProperty] = 1,
                                        [!TextBlock.TextProperty] = new Binding("Strings.SizeLimitUnitLabel"),
                                        Classes = { "secondary" },
                                        VerticalAlignment = VerticalAlignment.Center
                                    }
                                }
                            }
                        }
                    },
                    new TextBlock
                    {
                        [!TextBlock.TextProperty] = new Binding("SplitStatusWarning"),
                        Classes = { "secondary" },
                        FontWeight = FontWeight.SemiBold
                    }
                }
            };
            // The warning text block sits outside both mode panels and has no visibility binding,
            // so it stays in the layout in every mode, taking space even when SplitStatusWarning
            // is empty.
            return root;
        }
    }
}
