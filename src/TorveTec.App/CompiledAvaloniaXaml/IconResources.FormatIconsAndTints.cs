/*
 * Builds vector icons and tint brushes for resource lookup, with each builder returning a new
 * object per call. The three document icons and the tools icon stack GeometryDrawings in a
 * DrawingGroup, where later children paint over earlier ones. Every drawing gets its brush from a
 * resource key through CreateGeometryDrawing, resolved against the caller's service provider. The
 * tint builders ignore the provider and return a fresh SolidColorBrush from a fixed packed colour.
 */
namespace CompiledAvaloniaXaml;

using System;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;

public partial class IconResources
{
    private partial class IconBuilders
    {
        public static object BuildExcelIcon(IServiceProvider serviceProvider)
        {
            var drawingGroup = new DrawingGroup();
            // The page outline and its folded corner are drawn first. The badge rectangle from
            // (2,11) to (14,20) then overlaps the page's left edge, which starts at x=4.
            drawingGroup.Children.Add(CreateGeometryDrawing(serviceProvider, "IcoPaper", "M4,2 H14 L19,7 V22 H4 Z"));
            drawingGroup.Children.Add(CreateGeometryDrawing(serviceProvider, "IcoPaperEdge", "M14,2 L19,7 H14 Z"));
            drawingGroup.Children.Add(CreateGeometryDrawing(serviceProvider, "IcoExcel", "M2,11 H14 V20 H2 Z"));
            // Reusing the page brush makes the glyph show in the page colour on the badge. It must
            // stay after the badge, or the badge would cover it.
            drawingGroup.Children.Add(CreateGeometryDrawing(serviceProvider, "IcoPaper", "M3.6,13 H5.2 L6.3,14.8 L7.4,13 H9 L7.1,15.6 L9.1,18.2 H7.5 L6.3,16.4 L5.1,18.2 H3.5 L5.5,15.6 Z"));
            return new DrawingImage { Drawing = drawingGroup };
        }

        public static object BuildPowerPointIcon(IServiceProvider serviceProvider)
        {
            var drawingGroup = new DrawingGroup();
            drawingGroup.Children.Add(CreateGeometryDrawing(serviceProvider, "IcoPaper", "M4,2 H14 L19,7 V22 H4 Z"));
            drawingGroup.Children.Add(CreateGeometryDrawing(serviceProvider, "IcoPaperEdge", "M14,2 L19,7 H14 Z"));
            drawingGroup.Children.Add(CreateGeometryDrawing(serviceProvider, "IcoPowerPoint", "M2,11 H14 V20 H2 Z"));
            // Both subpaths in this string share one brush and one geometry.
            drawingGroup.Children.Add(CreateGeometryDrawing(serviceProvider, "IcoPaper", "M4.4,13 H7.2 A1.9,1.9 0 0 1 7.2,16.8 H5.8 V18.2 H4.4 Z M5.8,14.2 V15.6 H7 A0.7,0.7 0 0 0 7,14.2 Z"));
            return new DrawingImage { Drawing = drawingGroup };
        }

        public static object BuildTextIcon(IServiceProvider serviceProvider)
        {
            var drawingGroup = new DrawingGroup();
            drawingGroup.Children.Add(CreateGeometryDrawing(serviceProvider, "IcoPaper", "M4,2 H14 L19,7 V22 H4 Z"));
            drawingGroup.Children.Add(CreateGeometryDrawing(serviceProvider, "IcoPaperEdge", "M14,2 L19,7 H14 Z"));
            // Four bars, each 1.3 units tall and starting 2.9 apart (9.5, 12.4, 15.3, 18.2). The
            // last ends at x=13 instead of 17, so it is shorter.
            drawingGroup.Children.Add(CreateGeometryDrawing(serviceProvider, "IcoGrey", "M6,9.5 H17 V10.8 H6 Z M6,12.4 H17 V13.7 H6 Z M6,15.3 H17 V16.6 H6 Z M6,18.2 H13 V19.5 H6 Z"));
            return new DrawingImage { Drawing = drawingGroup };
        }

        public static object BuildBlueTintBrush(IServiceProvider serviceProvider)
        {
            // The provider is unused. Each call yields a separate brush instance, so a change made
            // to one consumer's brush does not reach another's.
            return new SolidColorBrush { Color = Color.FromUInt32(774605016u) };
        }

        public static object BuildGreenTintBrush(IServiceProvider serviceProvider)
        {
            return new SolidColorBrush { Color = Color.FromUInt32(774807371u) };
        }

        public static object BuildRedTintBrush(IServiceProvider serviceProvider)
        {
            return new SolidColorBrush { Color = Color.FromUInt32(785795909u) };
        }

        public static object BuildAmberTintBrush(IServiceProvider serviceProvider)
        {
            return new SolidColorBrush { Color = Color.FromUInt32(871405071u) };
        }

        public static object BuildPurpleTintBrush(IServiceProvider serviceProvider)
        {
            return new SolidColorBrush { Color = Color.FromUInt32(778791894u) };
        }

        public static object BuildTealTintBrush(IServiceProvider serviceProvider)
        {
            return new SolidColorBrush { Color = Color.FromUInt32(773754767u) };
        }

        public static object BuildIndigoTintBrush(IServiceProvider serviceProvider)
        {
            return new SolidColorBrush { Color = Color.FromUInt32(777738185u) };
        }

        public static object BuildSlateTintBrush(IServiceProvider serviceProvider)
        {
            return new SolidColorBrush { Color = Color.FromUInt32(777677702u) };
        }

        public static object BuildToolsIcon(IServiceProvider serviceProvider)
        {
            var drawingGroup = new DrawingGroup();
            // This page is smaller than on the document icons, with its right edge at x=17 and its
            // bottom at y=17. That leaves the lower right free for the amber overlay drawn on top.
            drawingGroup.Children.Add(CreateGeometryDrawing(serviceProvider, "IcoPaper", "M4,2 H13 L17,6 V17 H4 Z"));
            // The fold triangle and two line bars are three subpaths of one path, so they share
            // one brush.
            drawingGroup.Children.Add(CreateGeometryDrawing(serviceProvider, "IcoPaperEdge", "M13,2 L17,6 H13 Z M6,8 H12 V9.2 H6 Z M6,10.8 H14 V12 H6 Z"));
            drawingGroup.Children.Add(CreateGeometryDrawing(serviceProvider, "IcoAmber", "M18.4,10.4 A4.6,4.6 0 0 0 12.6,16.2 L9,19.8 L11.4,22.2 L15,18.6 A4.6,4.6 0 0 0 20.8,12.8 L18.2,15.4 L16,13.2 Z"));
            // Two arcs of radius 0.9 between (10,19.6) and (10,21.4) close into a dot centred at
            // (10,20.5). It is drawn last so it sits over the lower end of the amber shape.
            drawingGroup.Children.Add(CreateGeometryDrawing(serviceProvider, "IcoInk", "M10,19.6 A0.9,0.9 0 1 1 10,21.4 A0.9,0.9 0 1 1 10,19.6 Z"));
            return new DrawingImage { Drawing = drawingGroup };
        }

        /// <summary>
        /// Each call parses a new Geometry from the path string, so drawings never share geometry
        /// objects.
        /// </summary>
        private static GeometryDrawing CreateGeometryDrawing(IServiceProvider serviceProvider, string brushKey, string geometry)
        {
            var geometryDrawing = new GeometryDrawing();
            // The key is looked up through serviceProvider when the drawing is built, so it must
            // be reachable from that provider.
            object brush = new StaticResourceExtension(brushKey).ProvideValue(serviceProvider);
            // ProvideValue returns an untyped object, so the brush is set through the property
            // system rather than the typed Brush setter.
            geometryDrawing.SetValue(GeometryDrawing.BrushProperty, brush);
            geometryDrawing.Geometry = Geometry.Parse(geometry);
            return geometryDrawing;
        }
    }
}
