/*
 * Builds four vector icons as DrawingImage objects, each a DrawingGroup of filled path shapes
 * whose brushes are looked up by resource key through the supplied service provider. Each builder
 * is static, shares no state, and returns a fresh image on every call, so the caller's
 * IServiceProvider must be able to resolve the named brush resources at that moment. Within a
 * group, children paint in list order, so later shapes cover earlier ones; this is how header
 * strips, text lines and slots sit on top of the paper shapes beneath them.
 */
using System;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;

namespace CompiledAvaloniaXaml
{
    public partial class IconResources
    {
        private partial class IconBuilders
        {
            /// <summary>
            /// Draws two page rectangles side by side, each with a coloured header strip and two
            /// text lines, and a red dashed divider between them at x 11.4 to 12.6. The divider is
            /// five dashes 2.4 tall, starting every 4 units at y 2, 6, 10, 14 and 18.
            /// </summary>
            public static object BuildSplitIcon(IServiceProvider sp)
            {
                // A new DrawingImage, geometry set and brush lookup are made on each call, so one
                // returned image is not shared with other callers.
                return new DrawingImage
                {
                    Drawing = new DrawingGroup
                    {
                        Children =
                        {
                            new GeometryDrawing
                            {
                                // The `as IBrush` cast gives null rather than throwing when the
                                // resolved resource is not a brush, which leaves that shape
                                // without a fill.
                                Brush = new StaticResourceExtension("IcoPaper").ProvideValue(sp) as IBrush,
                                Geometry = Geometry.Parse("M2.5,3 H10 V21 H2.5 Z")
                            },
                            new GeometryDrawing
                            {
                                Brush = new StaticResourceExtension("IcoBlue").ProvideValue(sp) as IBrush,
                                Geometry = Geometry.Parse("M2.5,3 H10 V4.6 H2.5 Z")
                            },
                            new GeometryDrawing
                            {
                                Brush = new StaticResourceExtension("IcoPaperEdge").ProvideValue(sp) as IBrush,
                                Geometry = Geometry.Parse("M4,7 H8.5 V8 H4 Z M4,9.6 H8.5 V10.6 H4 Z")
                            },
                            new GeometryDrawing
                            {
                                Brush = new StaticResourceExtension("IcoPaper").ProvideValue(sp) as IBrush,
                                Geometry = Geometry.Parse("M14,3 H21.5 V21 H14 Z")
                            },
                            new GeometryDrawing
                            {
                                Brush = new StaticResourceExtension("IcoGreen").ProvideValue(sp) as IBrush,
                                Geometry = Geometry.Parse("M14,3 H21.5 V4.6 H14 Z")
                            },
                            new GeometryDrawing
                            {
                                Brush = new StaticResourceExtension("IcoPaperEdge").ProvideValue(sp) as IBrush,
                                Geometry = Geometry.Parse("M15.5,7 H20 V8 H15.5 Z M15.5,9.6 H20 V10.6 H15.5 Z")
                            },
                            new GeometryDrawing
                            {
                                Brush = new StaticResourceExtension("IcoRed").ProvideValue(sp) as IBrush,
                                Geometry = Geometry.Parse("M11.4,2 H12.6 V4.4 H11.4 Z M11.4,6 H12.6 V8.4 H11.4 Z M11.4,10 H12.6 V12.4 H11.4 Z M11.4,14 H12.6 V16.4 H11.4 Z M11.4,18 H12.6 V20.4 H11.4 Z")
                            }
                        }
                    }
                };
            }

            /// <summary>
            /// Draws a page with three text lines, a blue quarter-ring arrow above its right side
            /// and a small amber upward marker beside its left edge.
            /// </summary>
            public static object BuildRotateIcon(IServiceProvider sp)
            {
                // Both arcs in the blue path share the centre (12, 9.8). The outer arc runs at
                // radius 8.4 from (12, 1.4) to (20.4, 9.8), and the inner one returns at radius 6
                // from (18, 9.8), giving a band 2.4 thick. The arrowhead triangle spans x 15.8 to
                // 22.6, centred on 19.2, the middle of the band, and points down to y 13.6.
                return new DrawingImage
                {
                    Drawing = new DrawingGroup
                    {
                        Children =
                        {
                            new GeometryDrawing
                            {
                                Brush = new StaticResourceExtension("IcoPaper").ProvideValue(sp) as IBrush,
                                Geometry = Geometry.Parse("M6,5 H15.5 V20 H6 Z")
                            },
                            new GeometryDrawing
                            {
                                Brush = new StaticResourceExtension("IcoPaperEdge").ProvideValue(sp) as IBrush,
                                Geometry = Geometry.Parse("M7.6,8 H14 V9.2 H7.6 Z M7.6,11 H14 V12.2 H7.6 Z M7.6,14 H12 V15.2 H7.6 Z")
                            },
                            new GeometryDrawing
                            {
                                Brush = new StaticResourceExtension("IcoBlue").ProvideValue(sp) as IBrush,
                                Geometry = Geometry.Parse("M12,1.4 A8.4,8.4 0 0 1 20.4,9.8 H18 A6,6 0 0 0 12,3.8 Z M20.4,9.8 H22.6 L19.2,13.6 L15.8,9.8 Z")
                            },
                            new GeometryDrawing
                            {
                                Brush = new StaticResourceExtension("IcoAmber").ProvideValue(sp) as IBrush,
                                Geometry = Geometry.Parse("M3.6,14.2 H5.8 L4.7,12.6 Z M4.1,14.2 H5.3 V21.2 H4.1 Z")
                            }
                        }
                    }
                };
            }

            /// <summary>
            /// Draws a small page in the upper left and a red bin to its right. The bin has a lid
            /// bar, a handle above it, and a body that tapers from 6.8 wide at the top to 5.2 at
            /// the bottom.
            /// </summary>
            public static object BuildDeletePagesIcon(IServiceProvider sp)
            {
                return new DrawingImage
                {
                    Drawing = new DrawingGroup
                    {
                        Children =
                        {
                            new GeometryDrawing
                            {
                                // The last paper-coloured child paints two vertical slits over the
                                // red body. Moving it earlier in the list would hide the slits
                                // beneath the red.
                                Brush = new StaticResourceExtension("IcoPaper").ProvideValue(sp) as IBrush,
                                Geometry = Geometry.Parse("M3,2 H11 V14 H3 Z")
                            },
                            new GeometryDrawing
                            {
                                Brush = new StaticResourceExtension("IcoPaperEdge").ProvideValue(sp) as IBrush,
                                Geometry = Geometry.Parse("M4.4,5 H9.6 V6 H4.4 Z M4.4,7.4 H9.6 V8.4 H4.4 Z M4.4,9.8 H8 V10.8 H4.4 Z")
                            },
                            new GeometryDrawing
                            {
                                Brush = new StaticResourceExtension("IcoRed").ProvideValue(sp) as IBrush,
                                Geometry = Geometry.Parse("M12.4,9.6 H21.6 V11 H12.4 Z M15.6,8 H18.4 V9.6 H15.6 Z M13.6,11.6 H20.4 L19.6,21.6 H14.4 Z")
                            },
                            new GeometryDrawing
                            {
                                Brush = new StaticResourceExtension("IcoPaper").ProvideValue(sp) as IBrush,
                                Geometry = Geometry.Parse("M15.4,13.4 H16.4 V19.8 H15.4 Z M17.6,13.4 H18.6 V19.8 H17.6 Z")
                            }
                        }
                    }
                };
            }

            /// <summary>
            /// Draws a page whose top-right corner is cut from (17, 2) to (20, 5). The fold
            /// triangle and five text lines are drawn in the edge colour.
            /// </summary>
            public static object BuildWatermarkIcon(IServiceProvider sp)
            {
                return new DrawingImage
                {
                    Drawing = new DrawingGroup
                    {
                        Children =
                        {
                            new GeometryDrawing
                            {
                                // The soft indigo diagonal band comes last so it lies across the
                                // text lines. Its long sides are offset by (2.8, 2.8), about 3.96
                                // units apart, and it runs from upper right to lower left.
                                Brush = new StaticResourceExtension("IcoPaper").ProvideValue(sp) as IBrush,
                                Geometry = Geometry.Parse("M4,2 H17 L20,5 V22 H4 Z")
                            },
                            new GeometryDrawing
                            {
                                Brush = new StaticResourceExtension("IcoPaperEdge").ProvideValue(sp) as IBrush,
                                Geometry = Geometry.Parse("M17,2 L20,5 H17 Z M6,7 H15 V8.2 H6 Z M6,10 H15 V11.2 H6 Z M6,13 H12 V14.2 H6 Z M6,16 H15 V17.2 H6 Z M6,19 H11 V20.2 H6 Z")
                            },
                            new GeometryDrawing
                            {
                                Brush = new StaticResourceExtension("IcoIndigoSoft").ProvideValue(sp) as IBrush,
                                Geometry = Geometry.Parse("M16.6,4.6 L19.4,7.4 L7.4,19.4 L4.6,16.6 Z")
                            }
                        }
                    }
                };
            }
        }
    }
}
