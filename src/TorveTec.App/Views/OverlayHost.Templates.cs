/*
 * Builds item views in code for lists: a license row and a note line, each bound to the data
 * context of the item it displays. Neither builder uses the service provider it receives.
 */
using Avalonia.Controls;
using System;
using System.ComponentModel;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Media;
using Avalonia.Threading;
using Avalonia;
using TorveTec.App.Services;
using TorveTec.App.ViewModels;

namespace TorveTec.App.Views;

public partial class OverlayHost : UserControl {
  private static class XamlBuilders {
    public static object BuildLicenseRow(IServiceProvider serviceProvider) {
      // The "*,Auto" columns give the component name the leftover width and keep the license at
      // its own width on the right.
      var grid = new Grid {
        ColumnDefinitions = new ColumnDefinitions("*,Auto"),
        Margin = new Thickness(12, 7, 12, 7)
      };

      var component = new TextBlock { FontSize = 13 };
      Grid.SetColumn(component, 0);
      component.Bind(TextBlock.TextProperty, new Binding("Component"));
      grid.Children.Add(component);

      var license = new TextBlock { FontSize = 13 };
      Grid.SetColumn(license, 1);
      license.Bind(TextBlock.TextProperty, new Binding("License"));
      // Binding to the resource observable means the color follows later changes to that resource.
      license.Bind(TextBlock.ForegroundProperty, license.GetResourceObservable("DravonixTextSecondary"));
      grid.Children.Add(license);

      return grid;
    }

    public static object BuildNoteLine(IServiceProvider serviceProvider) {
      var text = new TextBlock {
        Margin = new Thickness(0, 2, 0, 2),
        TextWrapping = TextWrapping.Wrap
      };
      // A binding with no path uses the data context itself as the text.
      text.Bind(TextBlock.TextProperty, new Binding());
      text.Classes.Add("secondary");
      return text;
    }
  }
}
