// Stand-in for MahApps.Metro's controls (MahApps.Metro is not served here): plain WPF controls
// with the members GARDENOR's XAML and code use. Their look is WPF's own.
using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using MahApps.Metro.Controls.Dialogs;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]
[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls.Dialogs")]
[assembly: XmlnsPrefix("http://metro.mahapps.com/winfx/xaml/controls", "mah")]

namespace MahApps.Metro.Controls
{
    public enum Position
    {
        Left,
        Right,
        Top,
        Bottom
    }

    /// <summary>
    /// A window with command areas above its content and a layer of flyouts over it.
    /// </summary>
    public class MetroWindow : Window
    {
        public static readonly DependencyProperty LeftWindowCommandsProperty =
            DependencyProperty.Register(nameof(LeftWindowCommands), typeof(WindowCommands), typeof(MetroWindow));

        public static readonly DependencyProperty RightWindowCommandsProperty =
            DependencyProperty.Register(nameof(RightWindowCommands), typeof(WindowCommands), typeof(MetroWindow));

        public static readonly DependencyProperty FlyoutsProperty =
            DependencyProperty.Register(nameof(Flyouts), typeof(FlyoutsControl), typeof(MetroWindow));

        /// <summary>
        /// This template sits inside the ordinary Windows frame, which keeps its own title bar, so
        /// the title shows twice; MahApps replaces that frame with its own title bar holding the
        /// window commands.
        /// </summary>
        private const string TemplateXaml =
            "<ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' " +
            "xmlns:m='clr-namespace:MahApps.Metro.Controls;assembly=MahApps.Metro' TargetType='m:MetroWindow'>" +
            "<Border Background='{TemplateBinding Background}'><DockPanel>" +
            "<DockPanel DockPanel.Dock='Top'>" +
            "<ContentPresenter DockPanel.Dock='Left' Content='{TemplateBinding LeftWindowCommands}'/>" +
            "<ContentPresenter DockPanel.Dock='Right' Content='{TemplateBinding RightWindowCommands}'/>" +
            "<TextBlock Text='{TemplateBinding Title}' Margin='8,4' VerticalAlignment='Center'/></DockPanel>" +
            "<Grid><AdornerDecorator><ContentPresenter/></AdornerDecorator>" +
            "<ContentPresenter Content='{TemplateBinding Flyouts}'/></Grid>" +
            "</DockPanel></Border></ControlTemplate>";

        public MetroWindow()
        {
            Template = (ControlTemplate)XamlReader.Parse(TemplateXaml);
        }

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

    /// <summary>
    /// Holds the flyouts of a window, laid over its content.
    /// </summary>
    public class FlyoutsControl : ItemsControl
    {
        public FlyoutsControl()
        {
            ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(Grid)));
        }
    }

    /// <summary>
    /// A panel at an edge of the window, shown while it is open; the button in its header closes
    /// it.
    /// </summary>
    public class Flyout : HeaderedContentControl
    {
        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register(nameof(IsOpen), typeof(bool), typeof(Flyout),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((Flyout)d).UpdateState()));

        public static readonly DependencyProperty PositionProperty =
            DependencyProperty.Register(nameof(Position), typeof(Position), typeof(Flyout),
                new PropertyMetadata(Position.Left, (d, e) => ((Flyout)d).UpdateState()));

        private const string TemplateXaml =
            "<ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' " +
            "xmlns:m='clr-namespace:MahApps.Metro.Controls;assembly=MahApps.Metro' TargetType='m:Flyout'>" +
            "<Border Background='{TemplateBinding Background}'><DockPanel>" +
            "<DockPanel DockPanel.Dock='Top'>" +
            "<Button x:Name='PART_CloseButton' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' DockPanel.Dock='Right' " +
            "Content='X' Width='28' Margin='4' ToolTip='Close'/>" +
            "<ContentPresenter ContentSource='Header' Margin='8,4' VerticalAlignment='Center'/></DockPanel>" +
            "<ContentPresenter/></DockPanel></Border></ControlTemplate>";

        public Flyout()
        {
            Template = (ControlTemplate)XamlReader.Parse(TemplateXaml);
            UpdateState();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (GetTemplateChild("PART_CloseButton") is Button close)
            {
                close.Click += (s, e) => IsOpen = false;
            }
        }

        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        public Position Position
        {
            get => (Position)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        private void UpdateState()
        {
            // Shown or hidden at once; MahApps slides a flyout in and out.
            Visibility = IsOpen ? Visibility.Visible : Visibility.Collapsed;
            HorizontalAlignment = Position == Position.Left ? HorizontalAlignment.Left : Position == Position.Right ? HorizontalAlignment.Right : HorizontalAlignment.Stretch;
            VerticalAlignment = Position == Position.Top ? VerticalAlignment.Top : Position == Position.Bottom ? VerticalAlignment.Bottom : VerticalAlignment.Stretch;
            SetResourceReference(BackgroundProperty, SystemColors.WindowBrushKey);
        }
    }

    /// <summary>
    /// A button with an icon beside its content.
    /// </summary>
    public class DropDownButton : Button
    {
        /// <summary>
        /// A plain Button: a click opens no menu. MahApps' DropDownButton is an ItemsControl whose
        /// Items open as a menu on click.
        /// </summary>
        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register(nameof(Icon), typeof(object), typeof(DropDownButton));

        private const string TemplateXaml =
            "<ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' " +
            "xmlns:m='clr-namespace:MahApps.Metro.Controls;assembly=MahApps.Metro' TargetType='m:DropDownButton'>" +
            "<Border Background='{TemplateBinding Background}' BorderBrush='{TemplateBinding BorderBrush}' " +
            "BorderThickness='{TemplateBinding BorderThickness}' Padding='4'><StackPanel Orientation='Horizontal'>" +
            "<ContentPresenter Content='{TemplateBinding Icon}' Margin='0,0,6,0' VerticalAlignment='Center'/>" +
            "<ContentPresenter VerticalAlignment='Center'/></StackPanel></Border></ControlTemplate>";

        public DropDownButton()
        {
            Template = (ControlTemplate)XamlReader.Parse(TemplateXaml);
        }

        public object Icon
        {
            get => GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }
    }

    /// <summary>
    /// Switches tabs without the content animation that MahApps' control of this name plays.
    /// </summary>
    public class MetroAnimatedSingleRowTabControl : TabControl
    {
    }

    public class MetroTabItem : TabItem
    {
    }

    /// <summary>
    /// The command of a text box's button and its parameter. The stand-in's text box shows no
    /// button: a double click into the text box runs the command instead.
    /// </summary>
    public static class TextBoxHelper
    {
        public static readonly DependencyProperty ButtonCommandProperty =
            DependencyProperty.RegisterAttached("ButtonCommand", typeof(System.Windows.Input.ICommand), typeof(TextBoxHelper),
                new PropertyMetadata(null, OnButtonCommandChanged));

        public static readonly DependencyProperty ButtonCommandParameterProperty =
            DependencyProperty.RegisterAttached("ButtonCommandParameter", typeof(object), typeof(TextBoxHelper));

        public static System.Windows.Input.ICommand GetButtonCommand(DependencyObject d) => (System.Windows.Input.ICommand)d.GetValue(ButtonCommandProperty);

        public static void SetButtonCommand(DependencyObject d, System.Windows.Input.ICommand value) => d.SetValue(ButtonCommandProperty, value);

        public static object GetButtonCommandParameter(DependencyObject d) => d.GetValue(ButtonCommandParameterProperty);

        public static void SetButtonCommandParameter(DependencyObject d, object value) => d.SetValue(ButtonCommandParameterProperty, value);

        private static void OnButtonCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is Control control)) return;
            control.MouseDoubleClick -= RunButtonCommand;
            if (e.NewValue != null) control.MouseDoubleClick += RunButtonCommand;
        }

        private static void RunButtonCommand(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var d = (DependencyObject)sender;
            var command = GetButtonCommand(d);
            var parameter = GetButtonCommandParameter(d);
            if (command?.CanExecute(parameter) == true) command.Execute(parameter);
        }
    }

    /// <summary>
    /// An on/off switch.
    /// </summary>
    public class ToggleSwitch : CheckBox
    {
        public static readonly DependencyProperty IsOnProperty =
            DependencyProperty.Register(nameof(IsOn), typeof(bool), typeof(ToggleSwitch),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((ToggleSwitch)d).OnIsOnChanged()));

        public static readonly RoutedEvent ToggledEvent =
            EventManager.RegisterRoutedEvent(nameof(Toggled), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ToggleSwitch));

        public ToggleSwitch()
        {
            Checked += (s, e) => IsOn = true;
            Unchecked += (s, e) => IsOn = false;
        }

        public event RoutedEventHandler Toggled
        {
            add => AddHandler(ToggledEvent, value);
            remove => RemoveHandler(ToggledEvent, value);
        }

        public bool IsOn
        {
            get => (bool)GetValue(IsOnProperty);
            set => SetValue(IsOnProperty, value);
        }

        private void OnIsOnChanged()
        {
            IsChecked = IsOn;
            RaiseEvent(new RoutedEventArgs(ToggledEvent, this));
        }
    }

    /// <summary>
    /// A number box with a lower and an upper bound.
    /// </summary>
    public class NumericUpDown : TextBox
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(double?), typeof(NumericUpDown),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((NumericUpDown)d).OnValueChanged((double?)e.OldValue, (double?)e.NewValue)));

        public static readonly RoutedEvent ValueChangedEvent =
            EventManager.RegisterRoutedEvent(nameof(ValueChanged), RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<double?>), typeof(NumericUpDown));

        private bool _updating;

        public event RoutedPropertyChangedEventHandler<double?> ValueChanged
        {
            add => AddHandler(ValueChangedEvent, value);
            remove => RemoveHandler(ValueChangedEvent, value);
        }

        /// <summary>
        /// A plain property, not a dependency property: a binding on Minimum or Maximum fails, and
        /// a change does not re-clamp Value; in MahApps both are bindable and re-coerce Value.
        /// </summary>
        public double Minimum { get; set; } = double.MinValue;

        public double Maximum { get; set; } = double.MaxValue;

        public double? Value
        {
            get => (double?)GetValue(ValueProperty);
            // Clamped only through this setter: a binding or SetValue writes the property directly
            // and can store a value outside Minimum and Maximum; MahApps coerces every value.
            set => SetValue(ValueProperty, value.HasValue ? Math.Max(Minimum, Math.Min(Maximum, value.Value)) : (double?)null);
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (!_updating)
            {
                Value = double.TryParse(Text, out var value) ? value : (double?)null;
            }
        }

        private void OnValueChanged(double? oldValue, double? newValue)
        {
            _updating = true;
            Text = newValue?.ToString() ?? string.Empty;
            _updating = false;
            RaiseEvent(new RoutedPropertyChangedEventArgs<double?>(oldValue, newValue, ValueChangedEvent));
        }
    }

    /// <summary>
    /// An entry of a HamburgerMenu.
    /// </summary>
    public class HamburgerMenuItem : System.ComponentModel.INotifyPropertyChanged
    {
        private string _label;

        private object _toolTip;

        private bool _isEnabled = true;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string Label
        {
            get => _label;
            set => Set(ref _label, value, nameof(Label));
        }

        public object ToolTip
        {
            get => _toolTip;
            set => Set(ref _toolTip, value, nameof(ToolTip));
        }

        public object Tag { get; set; }

        public System.Windows.Input.ICommand Command { get; set; }

        public bool IsEnabled
        {
            get => _isEnabled;
            set => Set(ref _isEnabled, value, nameof(IsEnabled));
        }

        protected void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));

        private void Set<T>(ref T field, T value, string name)
        {
            field = value;
            OnPropertyChanged(name);
        }
    }

    public class HamburgerMenuIconItem : HamburgerMenuItem
    {
        private object _icon;

        public object Icon
        {
            get => _icon;
            set
            {
                _icon = value;
                OnPropertyChanged(nameof(Icon));
            }
        }
    }

    public class HamburgerMenuGlyphItem : HamburgerMenuItem
    {
    }

    public class HamburgerMenuItemInvokedEventArgs : RoutedEventArgs
    {
        public HamburgerMenuItemInvokedEventArgs(RoutedEvent routedEvent, object invokedItem, bool isItemOptions)
            : base(routedEvent)
        {
            InvokedItem = invokedItem;
            IsItemOptions = isItemOptions;
        }

        public object InvokedItem { get; }

        public bool IsItemOptions { get; }
    }

    public delegate void HamburgerMenuItemInvokedEventHandler(object sender, HamburgerMenuItemInvokedEventArgs e);

    /// <summary>
    /// A pane of entries and of option entries (below them) beside the content; invoking an
    /// entry raises ItemInvoked.
    /// </summary>
    public class HamburgerMenu : ContentControl
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(HamburgerMenu));

        public static readonly DependencyProperty OptionsItemsSourceProperty = DependencyProperty.Register(nameof(OptionsItemsSource), typeof(IEnumerable), typeof(HamburgerMenu));

        public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register(nameof(ItemTemplate), typeof(DataTemplate), typeof(HamburgerMenu));

        public static readonly DependencyProperty OptionsItemTemplateProperty = DependencyProperty.Register(nameof(OptionsItemTemplate), typeof(DataTemplate), typeof(HamburgerMenu));

        public static readonly DependencyProperty HamburgerMenuHeaderTemplateProperty = DependencyProperty.Register(nameof(HamburgerMenuHeaderTemplate), typeof(DataTemplate), typeof(HamburgerMenu));

        /// <summary>
        /// Only stored: the pane is always shown at the same width; in MahApps it switches the pane
        /// between its open and compact width.
        /// </summary>
        public static readonly DependencyProperty IsPaneOpenProperty = DependencyProperty.Register(nameof(IsPaneOpen), typeof(bool), typeof(HamburgerMenu));

        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register(nameof(SelectedIndex), typeof(int), typeof(HamburgerMenu), new FrameworkPropertyMetadata(-1, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(HamburgerMenu), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty SelectedOptionsIndexProperty =
            DependencyProperty.Register(nameof(SelectedOptionsIndex), typeof(int), typeof(HamburgerMenu), new FrameworkPropertyMetadata(-1, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty SelectedOptionsItemProperty =
            DependencyProperty.Register(nameof(SelectedOptionsItem), typeof(object), typeof(HamburgerMenu), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly RoutedEvent ItemInvokedEvent =
            EventManager.RegisterRoutedEvent(nameof(ItemInvoked), RoutingStrategy.Direct, typeof(HamburgerMenuItemInvokedEventHandler), typeof(HamburgerMenu));

        private const string TemplateXaml =
            "<ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' " +
            "xmlns:m='clr-namespace:MahApps.Metro.Controls;assembly=MahApps.Metro' TargetType='m:HamburgerMenu'>" +
            "<DockPanel><DockPanel DockPanel.Dock='Left'>" +
            "<ContentPresenter DockPanel.Dock='Top' ContentTemplate='{TemplateBinding HamburgerMenuHeaderTemplate}'/>" +
            "<ListBox x:Name='PART_OptionsListBox' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' DockPanel.Dock='Bottom' BorderThickness='0' " +
            "ItemsSource='{TemplateBinding OptionsItemsSource}' ItemTemplate='{TemplateBinding OptionsItemTemplate}' " +
            "SelectedIndex='{Binding SelectedOptionsIndex, RelativeSource={RelativeSource TemplatedParent}, Mode=TwoWay}' " +
            "SelectedItem='{Binding SelectedOptionsItem, RelativeSource={RelativeSource TemplatedParent}, Mode=TwoWay}'/>" +
            "<ListBox x:Name='PART_ButtonsListBox' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' BorderThickness='0' " +
            "ItemsSource='{TemplateBinding ItemsSource}' ItemTemplate='{TemplateBinding ItemTemplate}' " +
            "SelectedIndex='{Binding SelectedIndex, RelativeSource={RelativeSource TemplatedParent}, Mode=TwoWay}' " +
            "SelectedItem='{Binding SelectedItem, RelativeSource={RelativeSource TemplatedParent}, Mode=TwoWay}'/>" +
            "</DockPanel><ContentPresenter/></DockPanel></ControlTemplate>";

        public HamburgerMenu()
        {
            Template = (ControlTemplate)XamlReader.Parse(TemplateXaml);
        }

        public event HamburgerMenuItemInvokedEventHandler ItemInvoked
        {
            add => AddHandler(ItemInvokedEvent, value);
            remove => RemoveHandler(ItemInvokedEvent, value);
        }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }

        public IEnumerable OptionsItemsSource { get => (IEnumerable)GetValue(OptionsItemsSourceProperty); set => SetValue(OptionsItemsSourceProperty, value); }

        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }

        public DataTemplate OptionsItemTemplate { get => (DataTemplate)GetValue(OptionsItemTemplateProperty); set => SetValue(OptionsItemTemplateProperty, value); }

        public DataTemplate HamburgerMenuHeaderTemplate { get => (DataTemplate)GetValue(HamburgerMenuHeaderTemplateProperty); set => SetValue(HamburgerMenuHeaderTemplateProperty, value); }

        public bool IsPaneOpen { get => (bool)GetValue(IsPaneOpenProperty); set => SetValue(IsPaneOpenProperty, value); }

        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }

        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }

        public int SelectedOptionsIndex { get => (int)GetValue(SelectedOptionsIndexProperty); set => SetValue(SelectedOptionsIndexProperty, value); }

        public object SelectedOptionsItem { get => GetValue(SelectedOptionsItemProperty); set => SetValue(SelectedOptionsItemProperty, value); }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            Hook(GetTemplateChild("PART_ButtonsListBox") as ListBox, false);
            Hook(GetTemplateChild("PART_OptionsListBox") as ListBox, true);
        }

        private void Hook(ListBox listBox, bool isOptions)
        {
            if (listBox == null)
            {
                return;
            }

            // An entry's command runs when its button is clicked, even where the button handled the click.
            listBox.AddHandler(System.Windows.Controls.Primitives.ButtonBase.ClickEvent, new RoutedEventHandler((s, e) =>
            {
                if ((e.OriginalSource as FrameworkElement)?.DataContext is HamburgerMenuItem { IsEnabled: true, Command: { } command } && command.CanExecute(null))
                {
                    command.Execute(null);
                }
            }), true);

            listBox.MouseLeftButtonUp += (s, e) =>
            {
                if (listBox.SelectedItem != null)
                {
                    RaiseEvent(new HamburgerMenuItemInvokedEventArgs(ItemInvokedEvent, listBox.SelectedItem, isOptions));
                }
            };
        }
    }

    /// <summary>
    /// A choice of a colour: one of WPF's named colours picked from the list, or a colour typed in
    /// a form ColorConverter reads (e.g. #RRGGBB); its Text holds the choice.
    /// </summary>
    public class ColorPicker : ComboBox
    {
        public ColorPicker()
        {
            IsEditable = true;
            // There is no SelectedColor here; MahApps' ColorPicker gives the choice as a Color in
            // SelectedColor.
            ItemsSource = typeof(System.Windows.Media.Colors).GetProperties().Select(x => x.Name).ToList();
        }
    }
}

namespace MahApps.Metro.Controls
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Media;
    using System.Windows.Media.Media3D;

    /// <summary>
    /// Walks the visual tree and the logical one, so that it also finds the children of content
    /// that has not been shown yet (the tabs of a flyout opened for the first time).
    /// </summary>
    public static class TreeHelper
    {
        public static IEnumerable<T> FindChildren<T>(this DependencyObject source)
            where T : DependencyObject
        {
            return source == null ? Enumerable.Empty<T>() : FindChildren<T>(source, new HashSet<DependencyObject>());
        }

        private static IEnumerable<T> FindChildren<T>(DependencyObject source, HashSet<DependencyObject> seen)
            where T : DependencyObject
        {
            var children = LogicalTreeHelper.GetChildren(source).OfType<DependencyObject>().ToList();
            if (source is Visual || source is Visual3D)
            {
                children.AddRange(Enumerable.Range(0, VisualTreeHelper.GetChildrenCount(source)).Select(i => VisualTreeHelper.GetChild(source, i)));
            }

            foreach (var child in children.Where(seen.Add))
            {
                if (child is T match) yield return match;
                foreach (var below in FindChildren<T>(child, seen)) yield return below;
            }
        }
    }
}
