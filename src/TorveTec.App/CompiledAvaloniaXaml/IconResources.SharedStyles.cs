/*
 * Builds the app's shared control look as Avalonia styles and appends them to a Styles collection
 * the caller supplies. BuildSharedStyles makes each style through CreateStyle. Each style pairs a
 * selector chain started by Of<T> with setters: Set for fixed values, and Dynamic for values
 * looked up by resource key at runtime. The tab, chip and swatch styles swap in templates built by
 * RadioButtonTemplates, and later rules reach named parts inside those templates. Nothing is
 * stored between calls, so each call adds a fresh set of styles.
 */
using System;
using Avalonia;
using Avalonia.Animation;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;

namespace CompiledAvaloniaXaml
{
    public partial class IconResources
    {
        /// <summary>
        /// This is an ARGB value with alpha zero, so brushes made from it paint nothing. Unlike a
        /// null background, such a brush still lets the covered area take pointer input.
        /// </summary>
        private const uint TransparentWhite = 0x00FFFFFFu;

        /// <summary>
        /// Styles are appended in the order written, and nothing is removed or checked for
        /// duplicates, so two calls on one collection add every style twice. serviceProvider is
        /// only passed on to the deferred template builders.
        /// </summary>
        public static void BuildSharedStyles(IServiceProvider serviceProvider, Styles styles)
        {
            // Thickness runs left, top, right, bottom, and CornerRadius runs top-left, top-right,
            // bottom-right, bottom-left. Here that gives a 1px frame, 8px rounding and 16px inner
            // spacing on every side.
            styles.Add(CreateStyle(Of<Border>().Class("card"),
                Dynamic(Border.BackgroundProperty, "DravonixCardBackground"),
                Dynamic(Border.BorderBrushProperty, "DravonixCardStroke"),
                Set(Border.BorderThicknessProperty, new Thickness(1, 1, 1, 1)),
                Set(Border.CornerRadiusProperty, new CornerRadius(8, 8, 8, 8)),
                Set(Decorator.PaddingProperty, new Thickness(16, 16, 16, 16))));

            // This is the same frame as "card" but lighter: 4px rounding, 12px padding and the
            // subtle fill instead of the card background.
            styles.Add(CreateStyle(Of<Border>().Class("flat"),
                Dynamic(Border.BackgroundProperty, "DravonixSubtleFill"),
                Dynamic(Border.BorderBrushProperty, "DravonixCardStroke"),
                Set(Border.BorderThicknessProperty, new Thickness(1, 1, 1, 1)),
                Set(Border.CornerRadiusProperty, new CornerRadius(4, 4, 4, 4)),
                Set(Decorator.PaddingProperty, new Thickness(12, 12, 12, 12))));

            // Only shape and spacing are set here, so brushes must come from the element itself.
            // The padding is 13 left and right and 12 top and bottom.
            styles.Add(CreateStyle(Of<Border>().Class("infobar"),
                Set(Border.BorderThicknessProperty, new Thickness(1, 1, 1, 1)),
                Set(Border.CornerRadiusProperty, new CornerRadius(4, 4, 4, 4)),
                Set(Decorator.PaddingProperty, new Thickness(13, 12, 13, 12))));

            // The 6px bottom margin leaves a gap between the label and whatever sits below it.
            styles.Add(CreateStyle(Of<TextBlock>().Class("label"),
                Set(TextBlock.FontSizeProperty, 12.0),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Dynamic(TextBlock.ForegroundProperty, "DravonixTextSecondary"),
                Set(Layoutable.MarginProperty, new Thickness(0, 0, 0, 6))));

            styles.Add(CreateStyle(Of<TextBlock>().Class("section"),
                Set(TextBlock.FontSizeProperty, 16.0),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Dynamic(TextBlock.ForegroundProperty, "DravonixTextPrimary")));

            // Wrap lets long secondary text break onto new lines instead of being clipped at its
            // available width.
            styles.Add(CreateStyle(Of<TextBlock>().Class("secondary"),
                Set(TextBlock.FontSizeProperty, 12.5),
                Dynamic(TextBlock.ForegroundProperty, "DravonixTextSecondary"),
                Set(TextBlock.TextWrappingProperty, TextWrapping.Wrap)));

            styles.Add(CreateStyle(Of<TextBlock>().Class("tertiary"),
                Set(TextBlock.FontSizeProperty, 12.0),
                Dynamic(TextBlock.ForegroundProperty, "DravonixTextTertiary"),
                Set(TextBlock.TextWrappingProperty, TextWrapping.Wrap)));

            styles.Add(CreateStyle(Of<TextBlock>().Class("key"),
                Set(TextBlock.FontSizeProperty, 13.0),
                Dynamic(TextBlock.ForegroundProperty, "DravonixTextSecondary")));

            // Right alignment pushes the text against the far edge of the space it is given.
            styles.Add(CreateStyle(Of<TextBlock>().Class("value"),
                Set(TextBlock.FontSizeProperty, 13.0),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                Set(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Right)));

            styles.Add(CreateStyle(Of<TextBlock>().Class("statusbar"),
                Set(TextBlock.FontSizeProperty, 12.0),
                Dynamic(TextBlock.ForegroundProperty, "DravonixTextSecondary"),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));

            // Tabs
            styles.Add(CreateStyle(Of<RadioButton>().Class("tab"),
                Set(TemplatedControl.TemplateProperty, new ControlTemplate
                {
                    Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(RadioButtonTemplates.BuildTab, serviceProvider)
                })));

            // Template() moves the selector from the RadioButton into its applied template, so
            // this targets the ContentPresenter named TabContent there, not the button's own
            // content.
            styles.Add(CreateStyle(Of<RadioButton>().Class("tab").Class(":pointerover").Template().OfType(typeof(ContentPresenter)).Name("TabContent"),
                Dynamic(ContentPresenter.ForegroundProperty, "DravonixTextPrimary")));

            // A checked tab recolours the template's Border named Tab with the accent brush.
            styles.Add(CreateStyle(Of<RadioButton>().Class("tab").Class(":checked").Template().OfType(typeof(Border)).Name("Tab"),
                Dynamic(Border.BorderBrushProperty, "DravonixAccent")));

            styles.Add(CreateStyle(Of<RadioButton>().Class("tab").Class(":checked").Template().OfType(typeof(ContentPresenter)).Name("TabContent"),
                Dynamic(ContentPresenter.ForegroundProperty, "DravonixTextPrimary"),
                Set(ContentPresenter.FontWeightProperty, FontWeight.SemiBold)));

            // Descendant matches every Image nested at any depth in a tab. Icons are held at 20×20
            // and dimmed to 0.6 until the :checked rule below sets full opacity.
            styles.Add(CreateStyle(Of<RadioButton>().Class("tab").Descendant().OfType(typeof(Image)),
                Set(Layoutable.WidthProperty, 20.0),
                Set(Layoutable.HeightProperty, 20.0),
                Set(Visual.OpacityProperty, 0.6)));

            styles.Add(CreateStyle(Of<RadioButton>().Class("tab").Class(":checked").Descendant().OfType(typeof(Image)),
                Set(Visual.OpacityProperty, 1.0)));

            // Chips
            styles.Add(CreateStyle(Of<RadioButton>().Class("chip"),
                Set(TemplatedControl.TemplateProperty, new ControlTemplate
                {
                    Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(RadioButtonTemplates.BuildChip, serviceProvider)
                })));

            // A subtle fill keeps the accent-coloured label readable in both themes.
            styles.Add(CreateStyle(Of<RadioButton>().Class("chip").Class(":checked").Template().OfType(typeof(Border)).Name("Pill"),
                Dynamic(Border.BackgroundProperty, "DravonixAccentSubtle"),
                Dynamic(Border.BorderBrushProperty, "DravonixAccent")));

            // The checked chip's label is the template TextBlock named PillText, set in the accent
            // text colour and made semi-bold.
            styles.Add(CreateStyle(Of<RadioButton>().Class("chip").Class(":checked").Template().OfType(typeof(TextBlock)).Name("PillText"),
                Dynamic(TextBlock.ForegroundProperty, "DravonixAccentText"),
                Set(TextBlock.FontWeightProperty, FontWeight.SemiBold)));

            // A disabled chip greys its label with the tertiary text colour; the pill border is
            // left as is.
            styles.Add(CreateStyle(Of<RadioButton>().Class("chip").Class(":disabled").Template().OfType(typeof(TextBlock)).Name("PillText"),
                Dynamic(TextBlock.ForegroundProperty, "DravonixTextTertiary")));

            // Swatches
            styles.Add(CreateStyle(Of<RadioButton>().Class("swatch"),
                Set(TemplatedControl.TemplateProperty, new ControlTemplate
                {
                    Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(RadioButtonTemplates.BuildSwatch, serviceProvider)
                })));

            // A checked swatch reuses the chip's accent border and subtle fill on its own template
            // part named Pill.
            styles.Add(CreateStyle(Of<RadioButton>().Class("swatch").Class(":checked").Template().OfType(typeof(Border)).Name("Pill"),
                Dynamic(Border.BorderBrushProperty, "DravonixAccent"),
                Dynamic(Border.BackgroundProperty, "DravonixAccentSubtle")));

            // The 14px radius is larger than card's 8 and flat's 4. Padding is 9 left and right
            // and 2 top and bottom, with a stronger stroke than cards.
            styles.Add(CreateStyle(Of<Border>().Class("tot"),
                Dynamic(Border.BackgroundProperty, "DravonixCardBackground"),
                Dynamic(Border.BorderBrushProperty, "DravonixStrokeStrong"),
                Set(Border.BorderThicknessProperty, new Thickness(1, 1, 1, 1)),
                Set(Border.CornerRadiusProperty, new CornerRadius(14, 14, 14, 14)),
                Set(Decorator.PaddingProperty, new Thickness(9, 2, 9, 2)),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));

            // List-row buttons
            styles.Add(CreateStyle(Of<Button>().Class("changerow"),
                Set(TemplatedControl.PaddingProperty, new Thickness(12, 9, 12, 9)),
                Set(TemplatedControl.CornerRadiusProperty, new CornerRadius(0, 0, 0, 0))));

            // Rows lose fill, rounding and shadow and keep only a 1px bottom line, so stacked rows
            // read as a divided list.
            styles.Add(CreateStyle(Of<Button>().Class("changerow").Template().OfType(typeof(ContentPresenter)),
                Set(ContentPresenter.BackgroundProperty, new ImmutableSolidColorBrush(TransparentWhite)),
                Dynamic(ContentPresenter.BorderBrushProperty, "DravonixCardStroke"),
                Set(ContentPresenter.BorderThicknessProperty, new Thickness(0, 0, 0, 1)),
                Set(ContentPresenter.BoxShadowProperty, BoxShadows.Parse("none")),
                Set(ContentPresenter.CornerRadiusProperty, new CornerRadius(0, 0, 0, 0))));

            // Hovering fills the row with the subtle fill while keeping the shadow cleared.
            styles.Add(CreateStyle(Of<Button>().Class("changerow").Class(":pointerover").Template().OfType(typeof(ContentPresenter)),
                Dynamic(ContentPresenter.BackgroundProperty, "DravonixSubtleFill"),
                Set(ContentPresenter.BoxShadowProperty, BoxShadows.Parse("none"))));

            // Without this, the general raised-button pressed rule would add DravonixShadowPressed to
            // list rows, which are meant to stay flat.
            styles.Add(CreateStyle(Of<Button>().Class("changerow").Class(":pressed").Template().OfType(typeof(ContentPresenter)),
                Set(ContentPresenter.BoxShadowProperty, BoxShadows.Parse("none"))));

            // Raised buttons (all but links)
            styles.Add(CreateStyle(Of<Button>().Not(Selectors.Class(null, "link")),
                Set(Visual.ClipToBoundsProperty, false)));

            // Raised buttons get a resource-keyed shadow on their template's presenter.
            // ClipToBounds is turned off on both the button and the presenter so a shadow drawn
            // past their edges is not cut off.
            styles.Add(CreateStyle(Of<Button>().Not(Selectors.Class(null, "link")).Template().OfType(typeof(ContentPresenter)),
                Set(Visual.ClipToBoundsProperty, false),
                Dynamic(ContentPresenter.BoxShadowProperty, "DravonixShadow"),
                Set(Animatable.TransitionsProperty, new Transitions
                {
                    new BoxShadowsTransition
                    {
                        // The transition eases between the rest, hover and pressed shadows over
                        // 120 ms instead of switching at once.
                        Property = ContentPresenter.BoxShadowProperty,
                        Duration = TimeSpan.FromMilliseconds(120)
                    }
                })));

            styles.Add(CreateStyle(Of<Button>().Not(Selectors.Class(null, "link")).Class(":pointerover").Template().OfType(typeof(ContentPresenter)),
                Dynamic(ContentPresenter.BoxShadowProperty, "DravonixShadowHover")));

            // Pressing swaps in the pressed shadow, which the transition above animates.
            styles.Add(CreateStyle(Of<Button>().Not(Selectors.Class(null, "link")).Class(":pressed").Template().OfType(typeof(ContentPresenter)),
                Dynamic(ContentPresenter.BoxShadowProperty, "DravonixShadowPressed")));

            // There is no link exclusion here, so every disabled Button clears its presenter
            // shadow, changerow and subtle ones included.
            styles.Add(CreateStyle(Of<Button>().Class(":disabled").Template().OfType(typeof(ContentPresenter)),
                Set(ContentPresenter.BoxShadowProperty, BoxShadows.Parse("none"))));

            // Icon buttons and icons
            styles.Add(CreateStyle(Of<Button>().Class("icon"),
                Set(TemplatedControl.PaddingProperty, new Thickness(9, 5, 9, 5))));

            // Icon buttons centre their content vertically within the presenter, so icons and text
            // line up.
            styles.Add(CreateStyle(Of<Button>().Class("icon").Template().OfType(typeof(ContentPresenter)),
                Set(ContentPresenter.VerticalContentAlignmentProperty, VerticalAlignment.Center)));

            // The standard icon size is 18×18; ico-lg below is 26×26.
            styles.Add(CreateStyle(Of<Image>().Class("ico"),
                Set(Layoutable.WidthProperty, 18.0),
                Set(Layoutable.HeightProperty, 18.0),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));

            styles.Add(CreateStyle(Of<Image>().Class("ico-lg"),
                Set(Layoutable.WidthProperty, 26.0),
                Set(Layoutable.HeightProperty, 26.0),
                Set(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));

            // Only Images with class ico under a disabled Button fade to 0.4; ico-lg icons keep
            // their opacity.
            styles.Add(CreateStyle(Of<Button>().Class(":disabled").Descendant().OfType(typeof(Image)).Class("ico"),
                Set(Visual.OpacityProperty, 0.4)));

            // Subtle buttons: no fill, border or shadow until the pointer is over them.
            styles.Add(CreateStyle(Of<Button>().Class("subtle"),
                Set(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(TransparentWhite)),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0, 0, 0, 0))));

            // Not(:pointerover) limits this rule to when the pointer is away. On hover it stops
            // matching, and the other presenter rules bring back their background and shadow.
            styles.Add(CreateStyle(Of<Button>().Class("subtle").Not(Selectors.Class(null, ":pointerover")).Template().OfType(typeof(ContentPresenter)),
                Set(ContentPresenter.BackgroundProperty, new ImmutableSolidColorBrush(TransparentWhite)),
                Set(ContentPresenter.BoxShadowProperty, BoxShadows.Parse("none"))));

            // Link buttons
            styles.Add(CreateStyle(Of<Button>().Class("link"),
                Set(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(TransparentWhite)),
                Set(TemplatedControl.BorderThicknessProperty, new Thickness(0, 0, 0, 0)),
                Set(TemplatedControl.PaddingProperty, new Thickness(0, 0, 0, 0)),
                Dynamic(TemplatedControl.ForegroundProperty, "DravonixAccent"),
                Set(InputElement.CursorProperty, new Cursor(StandardCursorType.Hand))));

            // Hovering a link keeps its background transparent and adds an underline instead.
            styles.Add(CreateStyle(Of<Button>().Class("link").Class(":pointerover").Template().OfType(typeof(ContentPresenter)),
                Set(ContentPresenter.BackgroundProperty, new ImmutableSolidColorBrush(TransparentWhite)),
                Set(TextBlock.TextDecorationsProperty, TextDecorations.Underline)));
        }

        /// <summary>
        /// Avalonia's OfType selector matches only controls whose type is exactly T, not
        /// subclasses. A control derived from Button therefore misses every Of&lt;Button&gt;()
        /// rule. The null argument starts a new selector chain.
        /// </summary>
        private static Selector Of<T>()
        {
            return Selectors.OfType(null, typeof(T));
        }

        /// <summary>
        /// Setters are added in argument order. With no setters, the result is a style that only
        /// has a selector.
        /// </summary>
        private static Style CreateStyle(Selector selector, params SetterBase[] setters)
        {
            var style = new Style { Selector = selector };
            foreach (var setter in setters)
            {
                style.Add(setter);
            }
            return style;
        }

        /// <summary>
        /// The value is stored as given, and one object serves every control the style matches.
        /// This is why the brushes used here are immutable ones.
        /// </summary>
        private static Setter Set(AvaloniaProperty property, object value)
        {
            return new Setter { Property = property, Value = value };
        }

        /// <summary>
        /// DynamicResourceExtension looks resourceKey up from the resources visible to each matched
        /// control and follows later changes to that resource. A misspelled key is not caught when
        /// the code compiles.
        /// </summary>
        private static Setter Dynamic(AvaloniaProperty property, string resourceKey)
        {
            return new Setter { Property = property, Value = new DynamicResourceExtension(resourceKey) };
        }
    }
}
