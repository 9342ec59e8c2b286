/*
 * Builds vector icons by stacking filled path layers in a DrawingGroup and wrapping the group in a
 * DrawingImage. Each builder adds its layers in paint order, so a later layer covers any earlier
 * one it overlaps. ResourceLayer creates nearly every layer: it looks up the brush by resource key
 * through the given service provider and parses the path string.
 */
using System;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Media.Immutable;

namespace CompiledAvaloniaXaml;

public partial class IconResources
{
    private partial class IconBuilders
    {
        /// <summary>
        /// Two sheets sit at opposite corners, each with a blue header band and two edge-coloured
        /// lines. The amber arrow runs from x=9 to its tip at (19,15), which lies inside the second
        /// sheet (x 14 to 21.5). It is added last so it is drawn over that sheet.
        /// </summary>
        public static object BuildMergeIcon(IServiceProvider services)
        {
            var group = new DrawingGroup();
            group.Children.Add(ResourceLayer(services, "IcoPaper", "M2.5,2.5 H10 V12 H2.5 Z"));
            group.Children.Add(ResourceLayer(services, "IcoBlue", "M2.5,2.5 H10 V4 H2.5 Z"));
            group.Children.Add(ResourceLayer(services, "IcoPaperEdge", "M4,6 H8.5 V7 H4 Z M4,8.4 H8.5 V9.4 H4 Z"));
            group.Children.Add(ResourceLayer(services, "IcoPaper", "M14,12 H21.5 V21.5 H14 Z"));
            group.Children.Add(ResourceLayer(services, "IcoBlue", "M14,12 H21.5 V13.5 H14 Z"));
            group.Children.Add(ResourceLayer(services, "IcoPaperEdge", "M15.5,15.5 H20 V16.5 H15.5 Z M15.5,17.9 H20 V18.9 H15.5 Z"));
            group.Children.Add(ResourceLayer(services, "IcoAmber", "M9,13.6 H14.4 V11 L19,15 L14.4,19 V16.4 H9 Z"));
            return new DrawingImage { Drawing = group };
        }

        public static object BuildLanguageIcon(IServiceProvider services)
        {
            var group = new DrawingGroup();
            // A single arc cannot start and end at the same point, so the radius 10 circle around
            // (12,12) is drawn as two half arcs.
            group.Children.Add(ResourceLayer(services, "IcoBlue", "M12,2 A10,10 0 1 1 12,22 A10,10 0 1 1 12,2 Z"));
            // This brush is a fixed colour value, not a resource key, so it does not come from the
            // service provider. The path has a 5.2 by 10 ellipse and two horizontal bands.
            group.Children.Add(new GeometryDrawing
            {
                Brush = new ImmutableSolidColorBrush(0xFF9FD2F5),
                Geometry = Geometry.Parse("M12,2 A5.2,10 0 1 1 12,22 A5.2,10 0 1 1 12,2 Z M2.6,8.6 H21.4 V10 H2.6 Z M2.6,14 H21.4 V15.4 H2.6 Z")
            });
            group.Children.Add(ResourceLayer(services, "IcoPaper", "M11.3,2 H12.7 V22 H11.3 Z"));
            return new DrawingImage { Drawing = group };
        }

        public static object BuildThemeIcon(IServiceProvider services)
        {
            var group = new DrawingGroup();
            // The amber sun is a radius 6.4 disc with four rays, each 1.6 wide and 2.6 long.
            group.Children.Add(ResourceLayer(services, "IcoAmber", "M12,5.6 A6.4,6.4 0 1 1 12,18.4 A6.4,6.4 0 1 1 12,5.6 Z M11.2,1.6 H12.8 V4.2 H11.2 Z M11.2,19.8 H12.8 V22.4 H11.2 Z M1.6,11.2 H4.2 V12.8 H1.6 Z M19.8,11.2 H22.4 V12.8 H19.8 Z"));
            // One arc from top to bottom closed by the vertical diameter, so the shape is the right
            // half of the radius 6.4 disc centred on (12,12). It has to follow the amber disc to
            // cover that half.
            group.Children.Add(ResourceLayer(services, "IcoInk", "M12,5.6 A6.4,6.4 0 0 1 12,18.4 Z"));
            return new DrawingImage { Drawing = group };
        }

        public static object BuildAboutIcon(IServiceProvider services)
        {
            var group = new DrawingGroup();
            group.Children.Add(ResourceLayer(services, "IcoBlue", "M12,2 A10,10 0 1 1 12,22 A10,10 0 1 1 12,2 Z"));
            // The stem (y 10.4 to 17.6) and the dot (y 6.4 to 8.6) share x 11 to 13 and are drawn
            // over the blue disc.
            group.Children.Add(ResourceLayer(services, "IcoPaper", "M11,10.4 H13 V17.6 H11 Z M11,6.4 H13 V8.6 H11 Z"));
            return new DrawingImage { Drawing = group };
        }

        public static object BuildConvertIcon(IServiceProvider services)
        {
            var group = new DrawingGroup();
            group.Children.Add(ResourceLayer(services, "IcoPaper", "M4,2 H13 L17,6 V18 H4 Z"));
            // This triangle fills the corner cut off the page outline between (13,2) and (17,6).
            group.Children.Add(ResourceLayer(services, "IcoPaperEdge", "M13,2 L17,6 H13 Z"));
            // The arrow tip reaches x=21.5, past the page's right edge at x=17.
            group.Children.Add(ResourceLayer(services, "IcoGreen", "M10,16.5 H16 V13 L21.5,18 L16,23 V19.5 H10 Z"));
            return new DrawingImage { Drawing = group };
        }

        public static object BuildWordIcon(IServiceProvider services)
        {
            var group = new DrawingGroup();
            group.Children.Add(ResourceLayer(services, "IcoPaper", "M4,2 H14 L19,7 V22 H4 Z"));
            group.Children.Add(ResourceLayer(services, "IcoPaperEdge", "M14,2 L19,7 H14 Z"));
            // The badge starts at x=2, so it sticks out 2 units past the page's left edge at x=4.
            // The paper-coloured letter drawn next sits on top of it.
            group.Children.Add(ResourceLayer(services, "IcoWord", "M2,11 H14 V20 H2 Z"));
            group.Children.Add(ResourceLayer(services, "IcoPaper", "M3.4,13 H4.8 L5.6,16.6 L6.5,13 H7.6 L8.5,16.6 L9.3,13 H10.7 L9.2,18.2 H7.9 L7,14.9 L6.1,18.2 H4.9 Z"));
            return new DrawingImage { Drawing = group };
        }

        /// <summary>
        /// If the resolved resource is not an IBrush, the `as` cast gives null. The layer then has
        /// no fill.
        /// </summary>
        private static GeometryDrawing ResourceLayer(IServiceProvider services, string brushKey, string path)
        {
            return new GeometryDrawing
            {
                Brush = new StaticResourceExtension(brushKey).ProvideValue(services) as IBrush,
                Geometry = Geometry.Parse(path)
            };
        }
    }
}
