/*
 * Builds the split-settings part of the tools pane entirely in code with Avalonia. The top is a
 * card of four radio buttons in one group, each two-way bound to a boolean mode property:
 * ByRanges, EveryN, Single or BySelection. Below it sit two input panels whose visibility follows
 * ByRanges and EveryN. Every title and hint comes from a binding path under L. The view therefore
 * works only when the inherited DataContext exposes all of these members. No event handlers are
 * attached, so all state flows through the bindings.
 */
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
        /// <summary>
        /// Each call builds a new control tree, so no controls are shared between calls. The result
        /// is typed as object but is a StackPanel with spacing 12. It stacks the mode card, the
        /// range panel and the every-N panel in that order. When a panel's IsVisible is false it
        /// takes no space in the StackPanel, so switching modes makes the section grow or shrink
        /// instead of leaving a gap.
        /// </summary>
        public static object BuildSplitForm(System.IServiceProvider provider)
        {
            // Builds the split-settings section in code: four mode radio buttons in a card, an
            // input panel for the range mode and one for the every-N mode; the pane shows the plan. All
            // bindings are path-based, so they resolve against whatever DataContext the returned
            // control inherits; the provider argument is not read here.
            return new StackPanel
            {
                Spacing = 12,
                Children =
                {
                    new Border
                    {
                        // The "card" class lets a style selector targeting that class draw the
                        // card's look. The padding of 6 on every side insets the four radio rows
                        // from the card's edge. Because the four buttons sit in an inner
                        // StackPanel, they share one card rather than getting one each.
                        Classes = { "card" },
                        Padding = new Thickness(6, 6, 6, 6),
                        Child = new StackPanel
                        {
                            Children =
                            {
                                new RadioButton
                                {
                                    // All four buttons use the group name "SplitMode", so checking
                                    // one unchecks whichever was checked before. With TwoWay
                                    // bindings, a click writes true to the new mode's property and
                                    // false to the old one, giving the DataContext two writes per
                                    // switch. If the DataContext sets none of the four properties
                                    // true, no button is checked and neither input panel is shown.
                                    // If it sets two true, both bound buttons receive true from
                                    // their bindings, and the group rules then apply. The padding
                                    // of 8 by 6 widens each clickable row.
                                    GroupName = "SplitMode",
                                    Padding = new Thickness(8, 6, 8, 6),
                                    [!ToggleButton.IsCheckedProperty] = new Binding("ByRanges") { Mode = BindingMode.TwoWay },
                                    Content = new StackPanel
                                    {
                                        Spacing = 1,
                                        Children =
                                        {
                                            new TextBlock
                                            {
                                                // The text bindings are one-way nested paths.
                                                // "L.SplitByRanges" first reads L from the
                                                // DataContext and then reads SplitByRanges on that
                                                // object. If the DataContext raises a change
                                                // notification for L, every L.* text in this section
                                                // re-resolves together, which lets a new L object
                                                // swap all labels at once. The bold first line is
                                                // the mode name, and the "secondary" class on the
                                                // second line styles the hint under it.
                                                [!TextBlock.TextProperty] = new Binding("L.SplitByRanges"),
                                                FontWeight = FontWeight.SemiBold
                                            },
                                            new TextBlock
                                            {
                                                [!TextBlock.TextProperty] = new Binding("L.SplitByRangesHint"),
                                                Classes = { "secondary" }
                                            }
                                        }
                                    }
                                },
                                new RadioButton
                                {
                                    GroupName = "SplitMode",
                                    Padding = new Thickness(8, 6, 8, 6),
                                    [!ToggleButton.IsCheckedProperty] = new Binding("EveryN") { Mode = BindingMode.TwoWay },
                                    Content = new StackPanel
                                    {
                                        Spacing = 1,
                                        Children =
                                        {
                                            new TextBlock
                                            {
                                                // The same key, L.SplitEveryN, is bound again as the
                                                // heading of the every-N input panel further down.
                                                // Renaming or splitting that key therefore changes
                                                // both the radio title and the panel heading. The
                                                // RangesText box below has a placeholder of "1-3,
                                                // 4-8, 9-12". That placeholder shows only while the
                                                // box is empty and is never written to RangesText.
                                                // The every-N row is a two-column grid: the Auto
                                                // column fits the 118-wide spinner and the star
                                                // column takes the rest for the L.EveryPages unit
                                                // text, which is centred vertically to line up with
                                                // the spinner. Increment 1 makes each arrow click or
                                                // arrow key change EveryNPages by exactly one. The
                                                // Minimum of 1 and Maximum of 500 mean that stepping
                                                // down from 1 stays at 1 and stepping up from 500
                                                // stays at 500. If the DataContext pushes a value
                                                // outside that range through the TwoWay binding, the
                                                // control applies its own limits.
                                                [!TextBlock.TextProperty] = new Binding("L.SplitEveryN"),
                                                FontWeight = FontWeight.SemiBold
                                            },
                                            new TextBlock
                                            {
                                                [!TextBlock.TextProperty] = new Binding("L.SplitEveryNHint"),
                                                Classes = { "secondary" }
                                            }
                                        }
                                    }
                                },
                                new RadioButton
                                {
                                    GroupName = "SplitMode",
                                    Padding = new Thickness(8, 6, 8, 6),
                                    [!ToggleButton.IsCheckedProperty] = new Binding("Single") { Mode = BindingMode.TwoWay },
                                    Content = new StackPanel
                                    {
                                        Spacing = 1,
                                        Children =
                                        {
                                            new TextBlock
                                            {
                                                // Single-page mode has no extra input panel; only the
                                                // range and every-N modes reveal fields below.
                                                [!TextBlock.TextProperty] = new Binding("L.SplitSingle"),
                                                FontWeight = FontWeight.SemiBold
                                            },
                                            new TextBlock
                                            {
                                                [!TextBlock.TextProperty] = new Binding("L.SplitSingleHint"),
                                                Classes = { "secondary" }
                                            }
                                        }
                                    }
                                },
                                new RadioButton
                                {
                                    GroupName = "SplitMode",
                                    Padding = new Thickness(8, 6, 8, 6),
                                    [!ToggleButton.IsCheckedProperty] = new Binding("BySelection") { Mode = BindingMode.TwoWay },
                                    Content = new StackPanel
                                    {
                                        Spacing = 1,
                                        Children =
                                        {
                                            new TextBlock
                                            {
                                                // Selection mode picks its pages in the page grid
                                                // instead of an input panel.
                                                [!TextBlock.TextProperty] = new Binding("L.SplitSelected"),
                                                FontWeight = FontWeight.SemiBold
                                            },
                                            new TextBlock
                                            {
                                                [!TextBlock.TextProperty] = new Binding("L.SplitSelectedHint"),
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
                        [!Visual.IsVisibleProperty] = new Binding("ByRanges"),
                        Spacing = 5,
                        Children =
                        {
                            new TextBlock
                            {
                                // This panel is shown only while ByRanges is true, so its
                                // text box keeps its bound value while hidden rather than being
                                // cleared on mode switch.
                                [!TextBlock.TextProperty] = new Binding("L.SplitRanges"),
                                Classes = { "label" }
                            },
                            new TextBox
                            {
                                [!TextBox.TextProperty] = new Binding("RangesText") { Mode = BindingMode.TwoWay },
                                PlaceholderText = "1-3, 4-8, 9-12"
                            },
                            new TextBlock
                            {
                                [!TextBlock.TextProperty] = new Binding("L.SplitRangesHelp"),
                                Classes = { "tertiary" }
                            }
                        }
                    },
                    new StackPanel
                    {
                        [!Visual.IsVisibleProperty] = new Binding("EveryN"),
                        Spacing = 5,
                        Children =
                        {
                            new TextBlock
                            {
                                // Shown only while EveryN is true. The heading repeats the
                                // mode label instead of a separate field label.
                                [!TextBlock.TextProperty] = new Binding("L.SplitEveryN"),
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
                                        // EveryNPages receives whatever decimal the control
                                        // holds. The fixed width of 118 keeps the star column for
                                        // the unit label stable.
                                        [Grid.ColumnProperty] = 0,
                                        Width = 118,
                                        Minimum = 1,
                                        Maximum = 500,
                                        Increment = 1,
                                        FormatString = "0",
                                        [!NumericUpDown.ValueProperty] = new Binding("EveryNPages") { Mode = BindingMode.TwoWay }
                                    },
                                    new TextBlock
                                    {
                                        [Grid.ColumnProperty] = 1,
                                        [!TextBlock.TextProperty] = new Binding("L.EveryPages"),
                                        Classes = { "secondary" },
                                        VerticalAlignment = VerticalAlignment.Center
                                    }
                                }
                            }
                        }
                    },
                }
            };
        }
    }
}
