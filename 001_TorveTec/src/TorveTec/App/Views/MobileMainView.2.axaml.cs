using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Threading;
using TorveTec.App.ViewModels;

namespace TorveTec.App.Views;

public partial class MobileMainView : UserControl
{
    public MobileMainView()
    {
        // Loads the paired AXAML markup; without this call the view stays empty.
        InitializeComponent();
    }
}
