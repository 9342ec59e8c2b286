namespace CompiledAvaloniaXaml {
    using System;
    using Avalonia.Markup.Xaml;
    using Avalonia.Markup.Xaml.MarkupExtensions;
    
    
    public partial class IconResources {
        
        private partial class IconBuilders {
            public static object BuildInkBrush(global::System.IServiceProvider ctx) {
                global::System.IServiceProvider parentContext = ctx;
                #pragma warning disable 0618
                return new global::Avalonia.Media.SolidColorBrush { Color = global::Avalonia.Media.Color.FromUInt32(4281023061) };
                #pragma warning restore 0618
            }
            
            public static object BuildPaperBrush(global::System.IServiceProvider ctx) {
                global::System.IServiceProvider parentContext = ctx;
                #pragma warning disable 0618
                return new global::Avalonia.Media.SolidColorBrush { Color = global::Avalonia.Media.Color.FromUInt32(4294967295) };
                #pragma warning restore 0618
            }
            
            public static object BuildPaperEdgeBrush(global::System.IServiceProvider ctx) {
                global::System.IServiceProvider parentContext = ctx;
                #pragma warning disable 0618
                return new global::Avalonia.Media.SolidColorBrush { Color = global::Avalonia.Media.Color.FromUInt32(4291285214) };
                #pragma warning restore 0618
            }
            
            public static object BuildAmberBrush(global::System.IServiceProvider ctx) {
                global::System.IServiceProvider parentContext = ctx;
                #pragma warning disable 0618
                return new global::Avalonia.Media.SolidColorBrush { Color = global::Avalonia.Media.Color.FromUInt32(4293957135) };
                #pragma warning restore 0618
            }
            
            public static object BuildBlueBrush(global::System.IServiceProvider ctx) {
                global::System.IServiceProvider parentContext = ctx;
                #pragma warning disable 0618
                return new global::Avalonia.Media.SolidColorBrush { Color = global::Avalonia.Media.Color.FromUInt32(4281043160) };
                #pragma warning restore 0618
            }
            
            public static object BuildGreenBrush(global::System.IServiceProvider ctx) {
                global::System.IServiceProvider parentContext = ctx;
                #pragma warning disable 0618
                return new global::Avalonia.Media.SolidColorBrush { Color = global::Avalonia.Media.Color.FromUInt32(4281245515) };
                #pragma warning restore 0618
            }
            
            public static object BuildRedBrush(global::System.IServiceProvider ctx) {
                global::System.IServiceProvider parentContext = ctx;
                #pragma warning disable 0618
                return new global::Avalonia.Media.SolidColorBrush { Color = global::Avalonia.Media.Color.FromUInt32(4292234053) };
                #pragma warning restore 0618
            }
            
            public static object BuildGreyBrush(global::System.IServiceProvider ctx) {
                global::System.IServiceProvider parentContext = ctx;
                #pragma warning disable 0618
                return new global::Avalonia.Media.SolidColorBrush { Color = global::Avalonia.Media.Color.FromUInt32(4287075496) };
                #pragma warning restore 0618
            }
            
            public static object BuildIndigoBrush(global::System.IServiceProvider ctx) {
                global::System.IServiceProvider parentContext = ctx;
                #pragma warning disable 0618
                return new global::Avalonia.Media.SolidColorBrush { Color = global::Avalonia.Media.Color.FromUInt32(4284176329) };
                #pragma warning restore 0618
            }
            
            public static object BuildSlateBrush(global::System.IServiceProvider ctx) {
                global::System.IServiceProvider parentContext = ctx;
                #pragma warning disable 0618
                return new global::Avalonia.Media.SolidColorBrush { Color = global::Avalonia.Media.Color.FromUInt32(4284115846) };
                #pragma warning restore 0618
            }
            
            public static object BuildSlateSoftBrush(global::System.IServiceProvider ctx) {
                global::System.IServiceProvider parentContext = ctx;
                #pragma warning disable 0618
                return new global::Avalonia.Media.SolidColorBrush { Color = global::Avalonia.Media.Color.FromUInt32(2354736006) };
                #pragma warning restore 0618
            }
            
            public static object BuildIndigoSoftBrush(global::System.IServiceProvider ctx) {
                global::System.IServiceProvider parentContext = ctx;
                #pragma warning disable 0618
                return new global::Avalonia.Media.SolidColorBrush { Color = global::Avalonia.Media.Color.FromUInt32(2354796489) };
                #pragma warning restore 0618
            }
            
            public static object BuildWordBrush(global::System.IServiceProvider ctx) {
                global::System.IServiceProvider parentContext = ctx;
                #pragma warning disable 0618
                return new global::Avalonia.Media.SolidColorBrush { Color = global::Avalonia.Media.Color.FromUInt32(4281030554) };
                #pragma warning restore 0618
            }
            
            public static object BuildExcelBrush(global::System.IServiceProvider ctx) {
                global::System.IServiceProvider parentContext = ctx;
                #pragma warning disable 0618
                return new global::Avalonia.Media.SolidColorBrush { Color = global::Avalonia.Media.Color.FromUInt32(4280382278) };
                #pragma warning restore 0618
            }
            
            public static object BuildPowerPointBrush(global::System.IServiceProvider ctx) {
                global::System.IServiceProvider parentContext = ctx;
                #pragma warning disable 0618
                return new global::Avalonia.Media.SolidColorBrush { Color = global::Avalonia.Media.Color.FromUInt32(4291051036) };
                #pragma warning restore 0618
            }
            
            public static object BuildHtmlBrush(global::System.IServiceProvider ctx) {
                global::System.IServiceProvider parentContext = ctx;
                #pragma warning disable 0618
                return new global::Avalonia.Media.SolidColorBrush { Color = global::Avalonia.Media.Color.FromUInt32(4293152038) };
                #pragma warning restore 0618
            }
            
            public static object BuildOpenIcon(global::System.IServiceProvider ctx) {
                global::System.IServiceProvider parentContext = ctx;
                #pragma warning disable 0618
                global::Avalonia.Media.DrawingImage __avalonia_compiled_1;
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                __avalonia_compiled_1 = new global::Avalonia.Media.DrawingImage();
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                global::Avalonia.Media.DrawingImage __avalonia_compiled_3 = __avalonia_compiled_1;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.DrawingGroup __avalonia_compiled_4;
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                __avalonia_compiled_4 = new global::Avalonia.Media.DrawingGroup();
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                global::Avalonia.Media.DrawingGroup __avalonia_compiled_5 = __avalonia_compiled_4;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.DrawingCollection __avalonia_compiled_6 = __avalonia_compiled_4.Children;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_7;
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                __avalonia_compiled_7 = new global::Avalonia.Media.GeometryDrawing();
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_8 = __avalonia_compiled_7;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_9 = __avalonia_compiled_7;
                #pragma warning restore 0618
                global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension __avalonia_compiled_11 = new global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension("IcoPaper");
                object __avalonia_compiled_10 = __avalonia_compiled_11.ProvideValue(parentContext);
                __avalonia_compiled_9.SetValue(global::Avalonia.Media.GeometryDrawing.BrushProperty, __avalonia_compiled_10);
                #pragma warning disable 0618
                __avalonia_compiled_8.Geometry = global::Avalonia.Media.Geometry.Parse("M7,2 H14 L18,6 V15 H7 Z");
                #pragma warning restore 0618
                #pragma warning disable 0618
                ((global::Avalonia.Collections.AvaloniaList<global::Avalonia.Media.Drawing>)(__avalonia_compiled_6)).Add(((global::Avalonia.Media.Drawing)(__avalonia_compiled_7)));
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.DrawingCollection __avalonia_compiled_12 = __avalonia_compiled_5.Children;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_13;
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                __avalonia_compiled_13 = new global::Avalonia.Media.GeometryDrawing();
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_14 = __avalonia_compiled_13;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_15 = __avalonia_compiled_13;
                #pragma warning restore 0618
                global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension __avalonia_compiled_17 = new global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension("IcoPaperEdge");
                object __avalonia_compiled_16 = __avalonia_compiled_17.ProvideValue(parentContext);
                __avalonia_compiled_15.SetValue(global::Avalonia.Media.GeometryDrawing.BrushProperty, __avalonia_compiled_16);
                #pragma warning disable 0618
                __avalonia_compiled_14.Geometry = global::Avalonia.Media.Geometry.Parse("M14,2 L18,6 H14 Z");
                #pragma warning restore 0618
                #pragma warning disable 0618
                ((global::Avalonia.Collections.AvaloniaList<global::Avalonia.Media.Drawing>)(__avalonia_compiled_12)).Add(((global::Avalonia.Media.Drawing)(__avalonia_compiled_13)));
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.DrawingCollection __avalonia_compiled_18 = __avalonia_compiled_5.Children;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_19;
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                __avalonia_compiled_19 = new global::Avalonia.Media.GeometryDrawing();
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_20 = __avalonia_compiled_19;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_21 = __avalonia_compiled_19;
                #pragma warning restore 0618
                global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension __avalonia_compiled_23 = new global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension("IcoAmber");
                object __avalonia_compiled_22 = __avalonia_compiled_23.ProvideValue(parentContext);
                __avalonia_compiled_21.SetValue(global::Avalonia.Media.GeometryDrawing.BrushProperty, __avalonia_compiled_22);
                #pragma warning disable 0618
                __avalonia_compiled_20.Geometry = global::Avalonia.Media.Geometry.Parse("M2,7 A1.6,1.6 0 0 1 3.6,5.4 H8.4 L10,7.4 H20.4 A1.6,1.6 0 0 1 22,9 V19.4 A1.6,1.6 0 0 1 20.4,21 H3.6 A1.6,1.6 0 0 1 2,19.4 Z");
                #pragma warning restore 0618
                #pragma warning disable 0618
                ((global::Avalonia.Collections.AvaloniaList<global::Avalonia.Media.Drawing>)(__avalonia_compiled_18)).Add(((global::Avalonia.Media.Drawing)(__avalonia_compiled_19)));
                #pragma warning restore 0618
                #pragma warning disable 0618
                ((global::Avalonia.Collections.AvaloniaList<global::Avalonia.Media.Drawing>)(__avalonia_compiled_5.Children)).Add(((global::Avalonia.Media.Drawing)(new global::Avalonia.Media.GeometryDrawing() {
                            Brush = ((global::Avalonia.Media.IBrush)(new global::Avalonia.Media.Immutable.ImmutableSolidColorBrush(4294954618))), 
                            Geometry = global::Avalonia.Media.Geometry.Parse("M2,9.6 H22 V11 H2 Z")})));
                #pragma warning restore 0618
                #pragma warning disable 0618
                __avalonia_compiled_3.Drawing = ((global::Avalonia.Media.Drawing)(__avalonia_compiled_4));
                #pragma warning restore 0618
                return __avalonia_compiled_1;
            }
            
            public static object BuildPdfIcon(global::System.IServiceProvider ctx) {
                global::System.IServiceProvider parentContext = ctx;
                #pragma warning disable 0618
                global::Avalonia.Media.DrawingImage __avalonia_compiled_24;
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                __avalonia_compiled_24 = new global::Avalonia.Media.DrawingImage();
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                global::Avalonia.Media.DrawingImage __avalonia_compiled_26 = __avalonia_compiled_24;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.DrawingGroup __avalonia_compiled_27;
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                __avalonia_compiled_27 = new global::Avalonia.Media.DrawingGroup();
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                global::Avalonia.Media.DrawingGroup __avalonia_compiled_28 = __avalonia_compiled_27;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.DrawingCollection __avalonia_compiled_29 = __avalonia_compiled_27.Children;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_30;
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                __avalonia_compiled_30 = new global::Avalonia.Media.GeometryDrawing();
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_31 = __avalonia_compiled_30;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_32 = __avalonia_compiled_30;
                #pragma warning restore 0618
                global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension __avalonia_compiled_34 = new global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension("IcoPaper");
                object __avalonia_compiled_33 = __avalonia_compiled_34.ProvideValue(parentContext);
                __avalonia_compiled_32.SetValue(global::Avalonia.Media.GeometryDrawing.BrushProperty, __avalonia_compiled_33);
                #pragma warning disable 0618
                __avalonia_compiled_31.Geometry = global::Avalonia.Media.Geometry.Parse("M5,2 H14 L19,7 V21 A1,1 0 0 1 18,22 H5 A1,1 0 0 1 4,21 V3 A1,1 0 0 1 5,2 Z");
                #pragma warning restore 0618
                #pragma warning disable 0618
                ((global::Avalonia.Collections.AvaloniaList<global::Avalonia.Media.Drawing>)(__avalonia_compiled_29)).Add(((global::Avalonia.Media.Drawing)(__avalonia_compiled_30)));
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.DrawingCollection __avalonia_compiled_35 = __avalonia_compiled_28.Children;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_36;
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                __avalonia_compiled_36 = new global::Avalonia.Media.GeometryDrawing();
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_37 = __avalonia_compiled_36;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_38 = __avalonia_compiled_36;
                #pragma warning restore 0618
                global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension __avalonia_compiled_40 = new global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension("IcoPaperEdge");
                object __avalonia_compiled_39 = __avalonia_compiled_40.ProvideValue(parentContext);
                __avalonia_compiled_38.SetValue(global::Avalonia.Media.GeometryDrawing.BrushProperty, __avalonia_compiled_39);
                #pragma warning disable 0618
                __avalonia_compiled_37.Geometry = global::Avalonia.Media.Geometry.Parse("M14,2 L19,7 H15 A1,1 0 0 1 14,6 Z");
                #pragma warning restore 0618
                #pragma warning disable 0618
                ((global::Avalonia.Collections.AvaloniaList<global::Avalonia.Media.Drawing>)(__avalonia_compiled_35)).Add(((global::Avalonia.Media.Drawing)(__avalonia_compiled_36)));
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.DrawingCollection __avalonia_compiled_41 = __avalonia_compiled_28.Children;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_42;
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                __avalonia_compiled_42 = new global::Avalonia.Media.GeometryDrawing();
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_43 = __avalonia_compiled_42;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_44 = __avalonia_compiled_42;
                #pragma warning restore 0618
                global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension __avalonia_compiled_46 = new global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension("IcoRed");
                object __avalonia_compiled_45 = __avalonia_compiled_46.ProvideValue(parentContext);
                __avalonia_compiled_44.SetValue(global::Avalonia.Media.GeometryDrawing.BrushProperty, __avalonia_compiled_45);
                #pragma warning disable 0618
                __avalonia_compiled_43.Geometry = global::Avalonia.Media.Geometry.Parse("M4,13 H19 V18 A1,1 0 0 1 18,19 H5 A1,1 0 0 1 4,18 Z");
                #pragma warning restore 0618
                #pragma warning disable 0618
                ((global::Avalonia.Collections.AvaloniaList<global::Avalonia.Media.Drawing>)(__avalonia_compiled_41)).Add(((global::Avalonia.Media.Drawing)(__avalonia_compiled_42)));
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.DrawingCollection __avalonia_compiled_47 = __avalonia_compiled_28.Children;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_48;
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                __avalonia_compiled_48 = new global::Avalonia.Media.GeometryDrawing();
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_49 = __avalonia_compiled_48;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_50 = __avalonia_compiled_48;
                #pragma warning restore 0618
                global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension __avalonia_compiled_52 = new global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension("IcoPaper");
                object __avalonia_compiled_51 = __avalonia_compiled_52.ProvideValue(parentContext);
                __avalonia_compiled_50.SetValue(global::Avalonia.Media.GeometryDrawing.BrushProperty, __avalonia_compiled_51);
                #pragma warning disable 0618
                __avalonia_compiled_49.Geometry = global::Avalonia.Media.Geometry.Parse("M6.2,14.6 H8 A1.2,1.2 0 0 1 8,17 H7.4 V17.8 H6.2 Z M9.6,14.6 H11.2 A1.6,1.6 0 0 1 11.2,17.8 H9.6 Z M13.2,14.6 H16 V15.6 H14.4 V16.2 H15.8 V17.1 H14.4 V17.8 H13.2 Z");
                #pragma warning restore 0618
                #pragma warning disable 0618
                ((global::Avalonia.Collections.AvaloniaList<global::Avalonia.Media.Drawing>)(__avalonia_compiled_47)).Add(((global::Avalonia.Media.Drawing)(__avalonia_compiled_48)));
                #pragma warning restore 0618
                #pragma warning disable 0618
                __avalonia_compiled_26.Drawing = ((global::Avalonia.Media.Drawing)(__avalonia_compiled_27));
                #pragma warning restore 0618
                return __avalonia_compiled_24;
            }
            
            public static object BuildRemoveIcon(global::System.IServiceProvider ctx) {
                global::System.IServiceProvider parentContext = ctx;
                #pragma warning disable 0618
                global::Avalonia.Media.DrawingImage __avalonia_compiled_53;
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                __avalonia_compiled_53 = new global::Avalonia.Media.DrawingImage();
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                global::Avalonia.Media.DrawingImage __avalonia_compiled_55 = __avalonia_compiled_53;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.DrawingGroup __avalonia_compiled_56;
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                __avalonia_compiled_56 = new global::Avalonia.Media.DrawingGroup();
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                global::Avalonia.Media.DrawingGroup __avalonia_compiled_57 = __avalonia_compiled_56;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.DrawingCollection __avalonia_compiled_58 = __avalonia_compiled_56.Children;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_59;
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                __avalonia_compiled_59 = new global::Avalonia.Media.GeometryDrawing();
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_60 = __avalonia_compiled_59;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_61 = __avalonia_compiled_59;
                #pragma warning restore 0618
                global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension __avalonia_compiled_63 = new global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension("IcoPaper");
                object __avalonia_compiled_62 = __avalonia_compiled_63.ProvideValue(parentContext);
                __avalonia_compiled_61.SetValue(global::Avalonia.Media.GeometryDrawing.BrushProperty, __avalonia_compiled_62);
                #pragma warning disable 0618
                __avalonia_compiled_60.Geometry = global::Avalonia.Media.Geometry.Parse("M5,2 H13 L17,6 V15 H5 Z");
                #pragma warning restore 0618
                #pragma warning disable 0618
                ((global::Avalonia.Collections.AvaloniaList<global::Avalonia.Media.Drawing>)(__avalonia_compiled_58)).Add(((global::Avalonia.Media.Drawing)(__avalonia_compiled_59)));
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.DrawingCollection __avalonia_compiled_64 = __avalonia_compiled_57.Children;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_65;
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                __avalonia_compiled_65 = new global::Avalonia.Media.GeometryDrawing();
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_66 = __avalonia_compiled_65;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_67 = __avalonia_compiled_65;
                #pragma warning restore 0618
                global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension __avalonia_compiled_69 = new global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension("IcoPaperEdge");
                object __avalonia_compiled_68 = __avalonia_compiled_69.ProvideValue(parentContext);
                __avalonia_compiled_67.SetValue(global::Avalonia.Media.GeometryDrawing.BrushProperty, __avalonia_compiled_68);
                #pragma warning disable 0618
                __avalonia_compiled_66.Geometry = global::Avalonia.Media.Geometry.Parse("M13,2 L17,6 H13 Z");
                #pragma warning restore 0618
                #pragma warning disable 0618
                ((global::Avalonia.Collections.AvaloniaList<global::Avalonia.Media.Drawing>)(__avalonia_compiled_64)).Add(((global::Avalonia.Media.Drawing)(__avalonia_compiled_65)));
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.DrawingCollection __avalonia_compiled_70 = __avalonia_compiled_57.Children;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_71;
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                __avalonia_compiled_71 = new global::Avalonia.Media.GeometryDrawing();
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_72 = __avalonia_compiled_71;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_73 = __avalonia_compiled_71;
                #pragma warning restore 0618
                global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension __avalonia_compiled_75 = new global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension("IcoGrey");
                object __avalonia_compiled_74 = __avalonia_compiled_75.ProvideValue(parentContext);
                __avalonia_compiled_73.SetValue(global::Avalonia.Media.GeometryDrawing.BrushProperty, __avalonia_compiled_74);
                #pragma warning disable 0618
                __avalonia_compiled_72.Geometry = global::Avalonia.Media.Geometry.Parse("M7,7 H12 V8.2 H7 Z M7,10 H14 V11.2 H7 Z");
                #pragma warning restore 0618
                #pragma warning disable 0618
                ((global::Avalonia.Collections.AvaloniaList<global::Avalonia.Media.Drawing>)(__avalonia_compiled_70)).Add(((global::Avalonia.Media.Drawing)(__avalonia_compiled_71)));
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.DrawingCollection __avalonia_compiled_76 = __avalonia_compiled_57.Children;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_77;
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                __avalonia_compiled_77 = new global::Avalonia.Media.GeometryDrawing();
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_78 = __avalonia_compiled_77;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_79 = __avalonia_compiled_77;
                #pragma warning restore 0618
                global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension __avalonia_compiled_81 = new global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension("IcoRed");
                object __avalonia_compiled_80 = __avalonia_compiled_81.ProvideValue(parentContext);
                __avalonia_compiled_79.SetValue(global::Avalonia.Media.GeometryDrawing.BrushProperty, __avalonia_compiled_80);
                #pragma warning disable 0618
                __avalonia_compiled_78.Geometry = global::Avalonia.Media.Geometry.Parse("M15.5,12 A5,5 0 1 1 15.5,22 A5,5 0 1 1 15.5,12 Z");
                #pragma warning restore 0618
                #pragma warning disable 0618
                ((global::Avalonia.Collections.AvaloniaList<global::Avalonia.Media.Drawing>)(__avalonia_compiled_76)).Add(((global::Avalonia.Media.Drawing)(__avalonia_compiled_77)));
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.DrawingCollection __avalonia_compiled_82 = __avalonia_compiled_57.Children;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_83;
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                __avalonia_compiled_83 = new global::Avalonia.Media.GeometryDrawing();
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_84 = __avalonia_compiled_83;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_85 = __avalonia_compiled_83;
                #pragma warning restore 0618
                global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension __avalonia_compiled_87 = new global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension("IcoPaper");
                object __avalonia_compiled_86 = __avalonia_compiled_87.ProvideValue(parentContext);
                __avalonia_compiled_85.SetValue(global::Avalonia.Media.GeometryDrawing.BrushProperty, __avalonia_compiled_86);
                #pragma warning disable 0618
                __avalonia_compiled_84.Geometry = global::Avalonia.Media.Geometry.Parse("M13.6,14.6 L15.5,16.5 L17.4,14.6 L18.4,15.6 L16.5,17.5 L18.4,19.4 L17.4,20.4 L15.5,18.5 L13.6,20.4 L12.6,19.4 L14.5,17.5 L12.6,15.6 Z");
                #pragma warning restore 0618
                #pragma warning disable 0618
                ((global::Avalonia.Collections.AvaloniaList<global::Avalonia.Media.Drawing>)(__avalonia_compiled_82)).Add(((global::Avalonia.Media.Drawing)(__avalonia_compiled_83)));
                #pragma warning restore 0618
                #pragma warning disable 0618
                __avalonia_compiled_55.Drawing = ((global::Avalonia.Media.Drawing)(__avalonia_compiled_56));
                #pragma warning restore 0618
                return __avalonia_compiled_53;
            }
            
            public static object BuildPrintIcon(global::System.IServiceProvider ctx) {
                global::System.IServiceProvider parentContext = ctx;
                #pragma warning disable 0618
                global::Avalonia.Media.DrawingImage __avalonia_compiled_88;
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                __avalonia_compiled_88 = new global::Avalonia.Media.DrawingImage();
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                global::Avalonia.Media.DrawingImage __avalonia_compiled_90 = __avalonia_compiled_88;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.DrawingGroup __avalonia_compiled_91;
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                __avalonia_compiled_91 = new global::Avalonia.Media.DrawingGroup();
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                global::Avalonia.Media.DrawingGroup __avalonia_compiled_92 = __avalonia_compiled_91;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.DrawingCollection __avalonia_compiled_93 = __avalonia_compiled_91.Children;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_94;
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                __avalonia_compiled_94 = new global::Avalonia.Media.GeometryDrawing();
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_95 = __avalonia_compiled_94;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_96 = __avalonia_compiled_94;
                #pragma warning restore 0618
                global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension __avalonia_compiled_98 = new global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension("IcoPaper");
                object __avalonia_compiled_97 = __avalonia_compiled_98.ProvideValue(parentContext);
                __avalonia_compiled_96.SetValue(global::Avalonia.Media.GeometryDrawing.BrushProperty, __avalonia_compiled_97);
                #pragma warning disable 0618
                __avalonia_compiled_95.Geometry = global::Avalonia.Media.Geometry.Parse("M6,2 H18 V8 H6 Z");
                #pragma warning restore 0618
                #pragma warning disable 0618
                ((global::Avalonia.Collections.AvaloniaList<global::Avalonia.Media.Drawing>)(__avalonia_compiled_93)).Add(((global::Avalonia.Media.Drawing)(__avalonia_compiled_94)));
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.DrawingCollection __avalonia_compiled_99 = __avalonia_compiled_92.Children;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_100;
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                __avalonia_compiled_100 = new global::Avalonia.Media.GeometryDrawing();
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_101 = __avalonia_compiled_100;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_102 = __avalonia_compiled_100;
                #pragma warning restore 0618
                global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension __avalonia_compiled_104 = new global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension("IcoPaperEdge");
                object __avalonia_compiled_103 = __avalonia_compiled_104.ProvideValue(parentContext);
                __avalonia_compiled_102.SetValue(global::Avalonia.Media.GeometryDrawing.BrushProperty, __avalonia_compiled_103);
                #pragma warning disable 0618
                __avalonia_compiled_101.Geometry = global::Avalonia.Media.Geometry.Parse("M8,3.6 H16 V4.8 H8 Z M8,6 H14 V7.2 H8 Z");
                #pragma warning restore 0618
                #pragma warning disable 0618
                ((global::Avalonia.Collections.AvaloniaList<global::Avalonia.Media.Drawing>)(__avalonia_compiled_99)).Add(((global::Avalonia.Media.Drawing)(__avalonia_compiled_100)));
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.DrawingCollection __avalonia_compiled_105 = __avalonia_compiled_92.Children;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_106;
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                __avalonia_compiled_106 = new global::Avalonia.Media.GeometryDrawing();
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_107 = __avalonia_compiled_106;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_108 = __avalonia_compiled_106;
                #pragma warning restore 0618
                global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension __avalonia_compiled_110 = new global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension("IcoBlue");
                object __avalonia_compiled_109 = __avalonia_compiled_110.ProvideValue(parentContext);
                __avalonia_compiled_108.SetValue(global::Avalonia.Media.GeometryDrawing.BrushProperty, __avalonia_compiled_109);
                #pragma warning disable 0618
                __avalonia_compiled_107.Geometry = global::Avalonia.Media.Geometry.Parse("M3,9 A1.4,1.4 0 0 1 4.4,7.6 H19.6 A1.4,1.4 0 0 1 21,9 V16 A1.4,1.4 0 0 1 19.6,17.4 H18 V12 H6 V17.4 H4.4 A1.4,1.4 0 0 1 3,16 Z");
                #pragma warning restore 0618
                #pragma warning disable 0618
                ((global::Avalonia.Collections.AvaloniaList<global::Avalonia.Media.Drawing>)(__avalonia_compiled_105)).Add(((global::Avalonia.Media.Drawing)(__avalonia_compiled_106)));
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.DrawingCollection __avalonia_compiled_111 = __avalonia_compiled_92.Children;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_112;
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                __avalonia_compiled_112 = new global::Avalonia.Media.GeometryDrawing();
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_113 = __avalonia_compiled_112;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_114 = __avalonia_compiled_112;
                #pragma warning restore 0618
                global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension __avalonia_compiled_116 = new global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension("IcoGreen");
                object __avalonia_compiled_115 = __avalonia_compiled_116.ProvideValue(parentContext);
                __avalonia_compiled_114.SetValue(global::Avalonia.Media.GeometryDrawing.BrushProperty, __avalonia_compiled_115);
                #pragma warning disable 0618
                __avalonia_compiled_113.Geometry = global::Avalonia.Media.Geometry.Parse("M17.2,9.4 A1.1,1.1 0 1 1 17.2,11.6 A1.1,1.1 0 1 1 17.2,9.4 Z");
                #pragma warning restore 0618
                #pragma warning disable 0618
                ((global::Avalonia.Collections.AvaloniaList<global::Avalonia.Media.Drawing>)(__avalonia_compiled_111)).Add(((global::Avalonia.Media.Drawing)(__avalonia_compiled_112)));
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.DrawingCollection __avalonia_compiled_117 = __avalonia_compiled_92.Children;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_118;
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                __avalonia_compiled_118 = new global::Avalonia.Media.GeometryDrawing();
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_119 = __avalonia_compiled_118;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_120 = __avalonia_compiled_118;
                #pragma warning restore 0618
                global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension __avalonia_compiled_122 = new global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension("IcoPaper");
                object __avalonia_compiled_121 = __avalonia_compiled_122.ProvideValue(parentContext);
                __avalonia_compiled_120.SetValue(global::Avalonia.Media.GeometryDrawing.BrushProperty, __avalonia_compiled_121);
                #pragma warning disable 0618
                __avalonia_compiled_119.Geometry = global::Avalonia.Media.Geometry.Parse("M6,13 H18 V22 H6 Z");
                #pragma warning restore 0618
                #pragma warning disable 0618
                ((global::Avalonia.Collections.AvaloniaList<global::Avalonia.Media.Drawing>)(__avalonia_compiled_117)).Add(((global::Avalonia.Media.Drawing)(__avalonia_compiled_118)));
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.DrawingCollection __avalonia_compiled_123 = __avalonia_compiled_92.Children;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_124;
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                __avalonia_compiled_124 = new global::Avalonia.Media.GeometryDrawing();
                #pragma warning restore 0618
                
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_125 = __avalonia_compiled_124;
                #pragma warning restore 0618
                #pragma warning disable 0618
                global::Avalonia.Media.GeometryDrawing __avalonia_compiled_126 = __avalonia_compiled_124;
                #pragma warning restore 0618
                global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension __avalonia_compiled_128 = new global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension("IcoPaperEdge");
                object __avalonia_compiled_127 = __avalonia_compiled_128.ProvideValue(parentContext);
                __avalonia_compiled_126.SetValue(global::Avalonia.Media.GeometryDrawing.BrushProperty, __avalonia_compiled_127);
                #pragma warning disable 0618
                __avalonia_compiled_125.Geometry = global::Avalonia.Media.Geometry.Parse("M8,15 H16 V16.2 H8 Z M8,17.6 H16 V18.8 H8 Z M8,20.2 H13 V21.4 H8 Z");
                #pragma warning restore 0618
                #pragma warning disable 0618
                ((global::Avalonia.Collections.AvaloniaList<global::Avalonia.Media.Drawing>)(__avalonia_compiled_123)).Add(((global::Avalonia.Media.Drawing)(__avalonia_compiled_124)));
                #pragma warning restore 0618
                #pragma warning disable 0618
                __avalonia_compiled_90.Drawing = ((global::Avalonia.Media.Drawing)(__avalonia_compiled_91));
                #pragma warning restore 0618
                return __avalonia_compiled_88;
            }
        }
    }
}
