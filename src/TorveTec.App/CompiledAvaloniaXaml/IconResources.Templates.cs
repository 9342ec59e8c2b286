using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Media;

namespace CompiledAvaloniaXaml
{
    public partial class IconResources
    {
        /// <summary>
        /// The templates of the tab, chip and swatch radio buttons. Part names are fixed by the
        /// selectors in <see cref="BuildSharedStyles"/>, and every value is set at template
        /// priority so those style rules can override it.
        /// </summary>
        private static class RadioButtonTemplates
        {
            /// <summary>Tab: an underlined strip around the content.</summary>
            public static object BuildTab(IServiceProvider serviceProvider)
            {
                var content = Presenter("TabContent");
                content.Bind(ContentPresenter.ForegroundProperty, content.GetResourceObservable("DravonixTextSecondary"), BindingPriority.Template);
                var tab = new Border { Name = "Tab", Child = content };
                tab.SetValue(Border.BorderThicknessProperty, new Thickness(0, 0, 0, 2), BindingPriority.Template);
                tab.SetValue(Border.BorderBrushProperty, Brushes.Transparent, BindingPriority.Template);
                tab.SetValue(Border.BackgroundProperty, Brushes.Transparent, BindingPriority.Template);
                tab.SetValue(Decorator.PaddingProperty, new Thickness(12, 8, 12, 8), BindingPriority.Template);
                return tab;
            }

            /// <summary>Chip: a rounded pill with the content as its label.</summary>
            public static object BuildChip(IServiceProvider serviceProvider)
            {
                var text = new TextBlock { Name = "PillText" };
                text.Bind(TextBlock.TextProperty, new TemplateBinding(ContentControl.ContentProperty)
                {
                    Converter = new FuncValueConverter<object?, string?>(value => value?.ToString())
                });
                text.Bind(TextBlock.ForegroundProperty, text.GetResourceObservable("DravonixTextPrimary"), BindingPriority.Template);
                return Pill(text, new CornerRadius(14), new Thickness(12, 5, 12, 5));
            }

            /// <summary>Swatch: a rounded box that presents any content.</summary>
            public static object BuildSwatch(IServiceProvider serviceProvider) =>
                Pill(Presenter(null), new CornerRadius(6), new Thickness(8, 4, 8, 4));

            private static ContentPresenter Presenter(string? name)
            {
                var presenter = new ContentPresenter { Name = name };
                presenter.Bind(ContentPresenter.ContentProperty, new TemplateBinding(ContentControl.ContentProperty));
                presenter.Bind(ContentPresenter.ContentTemplateProperty, new TemplateBinding(ContentControl.ContentTemplateProperty));
                presenter.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
                return presenter;
            }

            private static Border Pill(Control child, CornerRadius corner, Thickness padding)
            {
                var pill = new Border { Name = "Pill", Child = child };
                pill.SetValue(Border.CornerRadiusProperty, corner, BindingPriority.Template);
                pill.SetValue(Decorator.PaddingProperty, padding, BindingPriority.Template);
                pill.SetValue(Border.BorderThicknessProperty, new Thickness(1), BindingPriority.Template);
                pill.Bind(Border.BorderBrushProperty, pill.GetResourceObservable("DravonixCardStroke"), BindingPriority.Template);
                pill.Bind(Border.BackgroundProperty, pill.GetResourceObservable("DravonixCardBackground"), BindingPriority.Template);
                return pill;
            }
        }

        /// <summary>
        /// The provider <see cref="BuildSharedStyles"/> needs: the application's root provider, with
        /// the styles it fills as the root object that deferred templates ask for.
        /// </summary>
        internal sealed class RootProvider(object root) : IServiceProvider, IRootObjectProvider
        {
            private readonly IServiceProvider _inner = XamlIlRuntimeHelpers.CreateRootServiceProviderV2();

            public object RootObject => root;

            public object IntermediateRootObject => root;

            public object? GetService(Type serviceType) =>
                serviceType == typeof(IRootObjectProvider) ? this : _inner.GetService(serviceType);
        }
    }
}
