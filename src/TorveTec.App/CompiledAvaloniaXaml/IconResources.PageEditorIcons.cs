/*
 * Builds the page-editor toolbar icons as vector images made of stacked filled paths. Each public
 * builder passes BuildIcon a list of (brush resource key, path data) pairs. BuildIcon turns each
 * pair into a GeometryDrawing, stacks them in a DrawingGroup and wraps the group in a
 * DrawingImage. Brushes are looked up as static resources through the supplied service provider,
 * so the caller's resource context decides the actual colours. All path coordinates fall between 0
 * and 24.
 */
using System;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;

namespace CompiledAvaloniaXaml;

public partial class IconResources
{
    private partial class IconBuilders
    {
        /// <summary>
        /// The outer arc from (12,2) to (5,9) and the inner arc back to (12,4.4) form a curved band
        /// on the left. The triangle below it, with its tip at (6.2,13), is the arrowhead.
        /// </summary>
        public static object BuildRotateLeftIcon(IServiceProvider services)
            => BuildIcon(services,
                ("IcoPaper", "M7,9 H18 V21 H7 Z"),
                ("IcoPaperEdge", "M8.6,12 H16.4 V13 H8.6 Z M8.6,14.6 H16.4 V15.6 H8.6 Z M8.6,17.2 H14 V18.2 H8.6 Z"),
                ("IcoBlue", "M12,2 A7,7 0 0 0 5,9 H7.4 A4.6,4.6 0 0 1 12,4.4 Z M5,9 H2.6 L6.2,13 L9.8,9 Z"));

        /// <summary>
        /// Mirror of the rotate-left icon: the paper shifts one unit left and the rotate arrow
        /// curves the opposite way.
        /// </summary>
        public static object BuildRotateRightIcon(IServiceProvider services)
            => BuildIcon(services,
                ("IcoPaper", "M6,9 H17 V21 H6 Z"),
                ("IcoPaperEdge", "M7.6,12 H15.4 V13 H7.6 Z M7.6,14.6 H15.4 V15.6 H7.6 Z M7.6,17.2 H13 V18.2 H7.6 Z"),
                ("IcoBlue", "M12,2 A7,7 0 0 1 19,9 H16.6 A4.6,4.6 0 0 0 12,4.4 Z M19,9 H21.4 L17.8,13 L14.2,9 Z"));

        /// <summary>
        /// The paper sits low, at y 11 to 21, and the green arrow on the left points up to its tip
        /// at y 2.6. The move-after icon mirrors this layout vertically.
        /// </summary>
        public static object BuildMoveBeforeIcon(IServiceProvider services)
            => BuildIcon(services,
                ("IcoPaper", "M9,11 H20 V21 H9 Z"),
                ("IcoPaperEdge", "M10.6,13.6 H18.4 V14.6 H10.6 Z M10.6,16.2 H18.4 V17.2 H10.6 Z"),
                ("IcoGreen", "M5,2.6 L9.4,8 H6.2 V15 H3.8 V8 H0.6 Z"));

        /// <summary>
        /// The paper sits high, at y 3 to 13, and the green arrow's tip is at the bottom, at y
        /// 21.4.
        /// </summary>
        public static object BuildMoveAfterIcon(IServiceProvider services)
            => BuildIcon(services,
                ("IcoPaper", "M9,3 H20 V13 H9 Z"),
                ("IcoPaperEdge", "M10.6,5.6 H18.4 V6.6 H10.6 Z M10.6,8.2 H18.4 V9.2 H10.6 Z"),
                ("IcoGreen", "M5,21.4 L0.6,16 H3.8 V9 H6.2 V16 H9.4 Z"));

        /// <summary>
        /// The red disc, centred at (16.4,18) with radius 5.4, is drawn as two half-circle arcs. An
        /// SVG-style arc whose start and end points are the same draws nothing, so one arc cannot
        /// make a full circle. The cross is then painted in the paper brush over the disc.
        /// </summary>
        public static object BuildMarkDeleteIcon(IServiceProvider services)
            => BuildIcon(services,
                ("IcoPaper", "M4,3 H15 V21 H4 Z"),
                ("IcoPaperEdge", "M5.6,6 H13.4 V7 H5.6 Z M5.6,8.6 H13.4 V9.6 H5.6 Z M5.6,11.2 H11 V12.2 H5.6 Z"),
                ("IcoRed", "M16.4,12.6 A5.4,5.4 0 1 1 16.4,23.4 A5.4,5.4 0 1 1 16.4,12.6 Z"),
                ("IcoPaper", "M14.4,15.6 L16.4,17.4 L18.4,15.6 L19.6,16.8 L17.8,18.6 L19.6,20.4 L18.4,21.6 L16.4,19.8 L14.4,21.6 L13.2,20.4 L15,18.6 L13.2,16.8 Z"));

        /// <summary>
        /// Uses the same page and disc geometry as the mark-delete icon, with a green disc and a
        /// tick in place of the cross.
        /// </summary>
        public static object BuildUnmarkIcon(IServiceProvider services)
            => BuildIcon(services,
                ("IcoPaper", "M4,3 H15 V21 H4 Z"),
                ("IcoPaperEdge", "M5.6,6 H13.4 V7 H5.6 Z M5.6,8.6 H13.4 V9.6 H5.6 Z M5.6,11.2 H11 V12.2 H5.6 Z"),
                ("IcoGreen", "M16.4,12.6 A5.4,5.4 0 1 1 16.4,23.4 A5.4,5.4 0 1 1 16.4,12.6 Z"),
                ("IcoPaper", "M15.4,19.4 L13.4,17.4 L12.4,18.6 L15.4,21.6 L20.4,16.6 L19.2,15.4 Z"));

        /// <summary>A blank page under a magnifying glass.</summary>
        public static object BuildDetectBlankIcon(IServiceProvider services)
            => BuildIcon(services,
                ("IcoPaper", "M4,2 H15 V20 H4 Z"),
                ("IcoPaperEdge", "M4,2 H15 V3.4 H4 Z"),
                ("IcoBlue", "M15,10 A5,5 0 1 1 15,20 A5,5 0 1 1 15,10 Z"),
                ("IcoPaper", "M15,12 A3,3 0 1 1 15,18 A3,3 0 1 1 15,12 Z"),
                ("IcoBlue", "M18.2,18.6 L19.6,17.2 L23,20.6 L21.6,22 Z"));

        /// <summary>Two pages side by side, the second with a changed line marked.</summary>
        public static object BuildCompareIcon(IServiceProvider services)
            => BuildIcon(services,
                ("IcoPaper", "M2,4 H11 V20 H2 Z"),
                ("IcoPaperEdge", "M3.6,7 H9.4 V8 H3.6 Z M3.6,9.6 H9.4 V10.6 H3.6 Z M3.6,12.2 H9.4 V13.2 H3.6 Z M3.6,14.8 H7.6 V15.8 H3.6 Z"),
                ("IcoPaper", "M13,4 H22 V20 H13 Z"),
                ("IcoPaperEdge", "M14.6,7 H20.4 V8 H14.6 Z M14.6,12.2 H20.4 V13.2 H14.6 Z M14.6,14.8 H18.6 V15.8 H14.6 Z"),
                ("IcoAmber", "M14.6,9.4 H20.4 V10.8 H14.6 Z"),
                ("IcoBlue", "M11.4,2 H12.6 V22 H11.4 Z"));

        /// <summary>A page with a counter-clockwise arrow back to the start.</summary>
        public static object BuildResetIcon(IServiceProvider services)
            => BuildIcon(services,
                ("IcoPaper", "M6,4 H18 V21 H6 Z"),
                ("IcoPaperEdge", "M8,8 H16 V9 H8 Z M8,17 H13 V18 H8 Z"),
                ("IcoGreen", "M12,10 A3.4,3.4 0 1 1 8.6,13.4 H10.2 A1.8,1.8 0 1 0 12,11.6 V13 L9.6,10.8 L12,8.6 Z"));

        /// <summary>
        /// Calling this with no layers gives an image whose drawing group has no children.
        /// </summary>
        private static DrawingImage BuildIcon(IServiceProvider services, params (string BrushKey, string PathData)[] layers)
        {
            var group = new DrawingGroup();
            // Layers are drawn in array order, each over the previous one, so order matters: the
            // final IcoPaper layer of the mark-delete and unmark icons paints the cross or tick on top
            // of the coloured disc.
            foreach (var (brushKey, pathData) in layers)
            {
                group.Children.Add(new GeometryDrawing
                {
                    Brush = ResolveBrush(services, brushKey),
                    Geometry = Geometry.Parse(pathData)
                });
            }

            return new DrawingImage { Drawing = group };
        }

        /// <summary>
        /// Returns an IBrush resource as it is, wraps a Color resource in a SolidColorBrush, and
        /// returns null for any other value.
        /// </summary>
        private static IBrush? ResolveBrush(IServiceProvider services, string key)
        {
            var value = new StaticResourceExtension(key).ProvideValue(services);
            // A null result leaves that layer with no fill, so the layer does not show.
            return value as IBrush ?? (value is Color color ? new SolidColorBrush(color) : null);
        }
    }
}
