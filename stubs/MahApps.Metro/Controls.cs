// Stand-in for MahApps.Metro's controls (MahApps.Metro is not served here): plain WPF controls
// with the members GARDENOR's XAML and code use.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using MahApps.Metro.Controls.Dialogs;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]
[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls.Dialogs")]
[assembly: XmlnsPrefix("http://metro.mahapps.com/winfx/xaml/controls", "mah")]

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// A window with command areas beside its title and a layer of flyouts.
    /// </summary>
    public class MetroWindow : Window
    {
        public static readonly DependencyProperty LeftWindowCommandsProperty =
            DependencyProperty.Register(nameof(LeftWindowCommands), typeof(WindowCommands), typeof(MetroWindow));

        public static readonly DependencyProperty RightWindowCommandsProperty =
            DependencyProperty.Register(nameof(RightWindowCommands), typeof(WindowCommands), typeof(MetroWindow));

        public static readonly DependencyProperty FlyoutsProperty =
            DependencyProperty.Register(nameof(Flyouts), typeof(FlyoutsControl), typeof(MetroWindow));

        public MetroDialogSettings MetroDialogOptions { get; set; } = new MetroDialogSettings();

        public WindowCommands LeftWindowCommands
        {
            get => (WindowCommands)GetValue(LeftWindowCommandsProperty);
            set => SetValue(LeftWindowCommandsProperty, value);
        }

        public WindowCommands RightWindowCommands
        {
            get => (WindowCommands)GetValue(RightWindowCommandsProperty);
            set => SetValue(RightWindowCommandsProperty, value);
        }

        public FlyoutsControl Flyouts
        {
            get => (FlyoutsControl)GetValue(FlyoutsProperty);
            set => SetValue(FlyoutsProperty, value);
        }
    }

    public class WindowCommands : ToolBar
    {
    }

    public class FlyoutsControl : ItemsControl
    {
    }
}
