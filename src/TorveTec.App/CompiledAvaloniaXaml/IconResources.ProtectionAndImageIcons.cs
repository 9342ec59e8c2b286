/*
 * Builds small vector icons as DrawingImage objects for use as XAML resources. Each public builder
 * passes layered shapes to CreateIconImage, which stacks them in one DrawingGroup in argument
 * order, so later shapes paint over earlier ones. Most shapes come from CreateResourceDrawing,
 * which resolves a brush by resource key through the supplied service provider and parses path
 * data for the outline.
 */
using System;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Media.Immutable;

namespace CompiledAvaloniaXaml
{
    public partial class IconResources
    {
        private partial class IconBuilders
        {
            public static object BuildLockIcon(IServiceProvider serviceProvider)
            {
                // Layers run back to front: page, folded corner with a text line, shackle, body,
                // then a keyhole in the page brush. The shackle arc spans x 9.4 to 18.6, which is
                // 9.2 or twice its 4.6 radius, so it is a half circle; the inner arc spans 11.6 to
                // 16.4 with radius 2.4. The body starts at y 14.6, so it covers the shackle legs
                // that end at 15.
                return CreateIconImage(
                    CreateResourceDrawing(serviceProvider, "IcoPaper", "M4,2 H13 L17,6 V13 H4 Z"),
                    CreateResourceDrawing(serviceProvider, "IcoPaperEdge", "M13,2 L17,6 H13 Z M6,7.6 H12 V8.8 H6 Z"),
                    CreateResourceDrawing(serviceProvider, "IcoGrey", "M9.4,12.6 A4.6,4.6 0 0 1 18.6,12.6 V15 H16.4 V12.6 A2.4,2.4 0 0 0 11.6,12.6 V15 H9.4 Z"),
                    CreateResourceDrawing(serviceProvider, "IcoGreen", "M8,14.6 H20 V22 H8 Z"),
                    CreateResourceDrawing(serviceProvider, "IcoPaper", "M13.2,16.8 H14.8 V19.8 H13.2 Z"));
            }

            public static object BuildUnlockIcon(IServiceProvider serviceProvider)
            {
                // This uses the same layering as the lock icon, but the badge is wider and placed
                // differently, and the grey arc is cut shorter.
                return CreateIconImage(
                    CreateResourceDrawing(serviceProvider, "IcoPaper", "M4,2 H13 L17,6 V13 H4 Z"),
                    CreateResourceDrawing(serviceProvider, "IcoPaperEdge", "M13,2 L17,6 H13 Z M6,7.6 H12 V8.8 H6 Z"),
                    CreateResourceDrawing(serviceProvider, "IcoGrey", "M9.4,12.6 A4.6,4.6 0 0 1 18.6,12.6 V14 H16.4 V12.6 A2.4,2.4 0 0 0 11.6,12.6 V13.4 H9.4 Z"),
                    CreateResourceDrawing(serviceProvider, "IcoAmber", "M6,13.4 H18 V22 H6 Z"),
                    CreateResourceDrawing(serviceProvider, "IcoPaper", "M11.2,16 H12.8 V19.4 H11.2 Z"));
            }

            public static object BuildImagesIcon(IServiceProvider serviceProvider)
            {
                // The blue frame is drawn over the page, a fixed-colour inset 1.4 units smaller on
                // each side fills it, and then the green hills and amber sun are drawn over the
                // inset.
                return CreateIconImage(
                    CreateResourceDrawing(serviceProvider, "IcoPaper", "M3,2 H12 L16,6 V15 H3 Z"),
                    CreateResourceDrawing(serviceProvider, "IcoPaperEdge", "M12,2 L16,6 H12 Z M5,7.6 H11 V8.8 H5 Z"),
                    CreateResourceDrawing(serviceProvider, "IcoBlue", "M8,10 H22 V22 H8 Z"),
                    new GeometryDrawing
                    {
                        Brush = new ImmutableSolidColorBrush(4290765818u),
                        Geometry = Geometry.Parse("M9.4,11.4 H20.6 V20.6 H9.4 Z")
                    },
                    CreateResourceDrawing(serviceProvider, "IcoGreen", "M9.4,20.6 L13.6,15.2 L16.6,18.8 L18.4,16.6 L20.6,20.6 Z"),
                    CreateResourceDrawing(serviceProvider, "IcoAmber", "M11.6,12.6 A1.4,1.4 0 1 1 11.6,15.4 A1.4,1.4 0 1 1 11.6,12.6 Z"));
            }

            public static object BuildBackIcon(IServiceProvider serviceProvider)
            {
                // A single grey arrow path with no page layer behind it.
                return CreateIconImage(
                    CreateResourceDrawing(serviceProvider, "IcoGrey", "M10.6,4 L12.4,5.8 L7.2,11 H20 V13 H7.2 L12.4,18.2 L10.6,20 L3,12.4 Z"));
            }

            public static object BuildHtmlIcon(IServiceProvider serviceProvider)
            {
                // The badge starts at x 2, left of the page edge at x 4, so it sticks out past the
                // page; the two chevrons use the page brush so they show through the badge.
                return CreateIconImage(
                    CreateResourceDrawing(serviceProvider, "IcoPaper", "M4,2 H14 L19,7 V22 H4 Z"),
                    CreateResourceDrawing(serviceProvider, "IcoPaperEdge", "M14,2 L19,7 H14 Z"),
                    CreateResourceDrawing(serviceProvider, "IcoHtml", "M2,11 H14 V20 H2 Z"),
                    CreateResourceDrawing(serviceProvider, "IcoPaper", "M6,13.4 L7,14.2 L5.4,15.5 L7,16.8 L6,17.6 L3.6,15.5 Z M10,13.4 L12.4,15.5 L10,17.6 L9,16.8 L10.6,15.5 L9,14.2 Z"));
            }

            /// <summary>
            /// Child order is drawing order, so callers must list shapes from back to front; with
            /// no arguments the result is an empty group.
            /// </summary>
            private static DrawingImage CreateIconImage(params Drawing[] drawings)
            {
                var group = new DrawingGroup();
                foreach (var drawing in drawings)
                {
                    group.Children.Add(drawing);
                }
                return new DrawingImage { Drawing = group };
            }

            private static GeometryDrawing CreateResourceDrawing(IServiceProvider serviceProvider, string brushKey, string geometry)
            {
                // The lookup runs on every call, so each drawing gets the brush that the key
                // resolves to at the time the icon is built.
                var brush = new StaticResourceExtension(brushKey).ProvideValue(serviceProvider);
                return new GeometryDrawing
                {
                    Brush = brush as IBrush,
                    Geometry = Geometry.Parse(geometry)
                };
            }
        }
    }
}
