/*
 * A WPF ContentControl that exposes a list item's display data (name, description, icon, marker
 * brushes, title decoration) as dependency properties for its theme template to bind to. Every
 * property is registered with Inherits, so a value set on an ancestor flows down to nested
 * elements unless one of them sets its own. Setting ImageSource runs the value through
 * GTUriToCachedImageConverter in OnPropertyChanged. A BitmapImage or DrawingImage result becomes
 * Image and swaps the standard icon for the custom one; any other result, or an exception,
 * reverses that swap. Image, CustomIconVisibility, StandardIconVisibility and TestImage have
 * private CLR setters, so only this class writes them.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Shared.Converter;

namespace GARDENOR.Shared.UI
{
    public class GTStandardListItem : ContentControl
    {
        /// <summary>
        /// All registrations share the same options: AffectsRender requests a new render pass on
        /// change, Inherits passes the value down the element tree, and
        /// SubPropertiesDoNotAffectRender stops changes inside a Freezable value, such as a Brush,
        /// from forcing a render.
        /// </summary>
        public static readonly DependencyProperty DisplayNameProperty = DependencyProperty.Register("DisplayName", typeof(string), typeof(GTStandardListItem), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.SubPropertiesDoNotAffectRender));
        /// <summary>
        /// Typed as object so any value can be handed to the converter in OnPropertyChanged; it is
        /// not shown directly but only feeds Image.
        /// </summary>
        public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.Register("ImageSource", typeof(object), typeof(GTStandardListItem), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.SubPropertiesDoNotAffectRender));
        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register("Description", typeof(string), typeof(GTStandardListItem), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.SubPropertiesDoNotAffectRender));
        public static readonly DependencyProperty TestImageProperty = DependencyProperty.Register("TestImage", typeof(Visibility), typeof(GTStandardListItem), new FrameworkPropertyMetadata(Visibility.Visible, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.SubPropertiesDoNotAffectRender));
        /// <summary>
        /// Defaults to Transparent, so GetValue yields null, and the getter's theme-brush fallback
        /// applies, only when null is set explicitly.
        /// </summary>
        public static readonly DependencyProperty SelectedMarkerBackgroundProperty = DependencyProperty.Register("SelectedMarkerBackground", typeof(Brush), typeof(GTStandardListItem), new FrameworkPropertyMetadata(Brushes.Transparent, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.SubPropertiesDoNotAffectRender));

        public static readonly DependencyProperty UnselectedMarkerBackgroundProperty = DependencyProperty.Register("UnselectedMarkerBackground", typeof(Brush), typeof(GTStandardListItem), new FrameworkPropertyMetadata(Brushes.Transparent, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.SubPropertiesDoNotAffectRender));
        /// <summary>
        /// Registered as ImageSource while its CLR wrapper is object; OnPropertyChanged writes only
        /// a BitmapImage, a DrawingImage or UnsetValue, which clears the local value so the null
        /// default applies again.
        /// </summary>
        public static readonly DependencyProperty ImageProperty = DependencyProperty.Register("Image", typeof(ImageSource), typeof(GTStandardListItem), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.SubPropertiesDoNotAffectRender));
        /// <summary>
        /// Icon width and height both default to 22.5 device-independent units.
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty = DependencyProperty.Register("IconWidth", typeof(double), typeof(GTStandardListItem), new FrameworkPropertyMetadata(22.5, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.SubPropertiesDoNotAffectRender));
        public static readonly DependencyProperty IconHeightProperty = DependencyProperty.Register("IconHeight", typeof(double), typeof(GTStandardListItem), new FrameworkPropertyMetadata(22.5, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.SubPropertiesDoNotAffectRender));
        /// <summary>
        /// StandardIconVisibility and CustomIconVisibility start opposite (Visible and Collapsed),
        /// and OnPropertyChanged keeps them opposite.
        /// </summary>
        public static readonly DependencyProperty StandardIconVisibilityProperty = DependencyProperty.Register("StandardIconVisibility", typeof(Visibility), typeof(GTStandardListItem), new FrameworkPropertyMetadata(Visibility.Visible, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.SubPropertiesDoNotAffectRender));
        public static readonly DependencyProperty CustomIconVisibilityProperty = DependencyProperty.Register("CustomIconVisibility", typeof(Visibility), typeof(GTStandardListItem), new FrameworkPropertyMetadata(Visibility.Collapsed, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.SubPropertiesDoNotAffectRender));
        public static readonly DependencyProperty DescriptionVisibilityProperty = DependencyProperty.Register("DescriptionVisibility", typeof(Visibility), typeof(GTStandardListItem), new FrameworkPropertyMetadata(Visibility.Visible, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.SubPropertiesDoNotAffectRender));
        /// <summary>
        /// A null default means the title is drawn without decorations.
        /// </summary>
        public static readonly DependencyProperty TitleDecorationProperty = DependencyProperty.Register("TitleDecoration", typeof(TextDecorationCollection), typeof(GTStandardListItem), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.SubPropertiesDoNotAffectRender));

        /// <summary>
        /// Overriding DefaultStyleKey makes WPF look up a style keyed by this type in the theme
        /// dictionaries instead of reusing the ContentControl style, so the template that binds
        /// these properties gets applied.
        /// </summary>
        static GTStandardListItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(GTStandardListItem),
                new FrameworkPropertyMetadata(typeof(GTStandardListItem)));
        }

        [Bindable(true)]
        public Visibility CustomIconVisibility
        {
            get => (Visibility)GetValue(CustomIconVisibilityProperty);
            private set => SetValue(CustomIconVisibilityProperty, value);
        }

        [Bindable(true)]
        public string Description
        {
            get => (string)GetValue(DescriptionProperty);
            set => SetValue(DescriptionProperty, value);
        }

        [Bindable(true)]
        public Visibility DescriptionVisibility
        {
            get => (Visibility)GetValue(DescriptionVisibilityProperty);
            set => SetValue(DescriptionVisibilityProperty, value);
        }

        [Bindable(true)]
        public string DisplayName
        {
            get => (string)GetValue(DisplayNameProperty);
            set => SetValue(DisplayNameProperty, value);
        }

        [Bindable(true)]
        public double IconHeight
        {
            get => (double)GetValue(IconHeightProperty);
            set => SetValue(IconHeightProperty, value);
        }

        [Bindable(true)] public double IconWidth
        {
            get => (double)GetValue(IconWidthProperty);
            set => SetValue(IconWidthProperty, value);
        }

        [Bindable(true)] public object Image
        {
            get => GetValue(ImageProperty);
            private set => SetValue(ImageProperty, value);
        }

        [Bindable(true)]
        public object ImageSource
        {
            get => GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        [Bindable(true)]
        public Brush SelectedMarkerBackground
        {
            // The fallback only affects code that reads this CLR property; bindings read the
            // dependency property directly. FindResource throws if the theme key cannot be
            // resolved.
            get => (Brush)GetValue(SelectedMarkerBackgroundProperty) ?? (Brush)FindResource("MahApps.Brushes.ThemeForeground");
            set => SetValue(SelectedMarkerBackgroundProperty, value);
        }

        [Bindable(true)]
        public Visibility StandardIconVisibility
        {
            get => (Visibility)GetValue(StandardIconVisibilityProperty);
            private set => SetValue(StandardIconVisibilityProperty, value);
        }

        [Bindable(true)]
        public Visibility TestImage
        {
            get => (Visibility)(GetValue(TestImageProperty) ?? Visibility.Visible);
            private set => SetValue(TestImageProperty, value);
        }

        [Bindable(true)]
        public TextDecorationCollection TitleDecoration
        {
            get
            {
                return (TextDecorationCollection)GetValue(TitleDecorationProperty);
            }
            set => SetValue(TitleDecorationProperty, value);
        }

        [Bindable(true)]
        public Brush UnselectedMarkerBackground
        {
            get => (Brush)GetValue(UnselectedMarkerBackgroundProperty) ?? (Brush)FindResource("MahApps.Brushes.ThemeForeground");
            set => SetValue(UnselectedMarkerBackgroundProperty, value);
        }

        /// <summary>
        /// Calls the base first so normal property-change handling still runs, then reacts only to
        /// ImageSource.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property != ImageSourceProperty)
                return;
            try
            {
                // The target type is BitmapImage and the parameter and culture are null. The
                // result is type-checked rather than trusted, because the converter may return
                // something that is not an image.
                var img = new GTUriToCachedImageConverter().Convert(e.NewValue, typeof(System.Windows.Media.Imaging.BitmapImage), null, null);
                // For example, a null value or one the converter cannot load produces a non-image
                // result and falls through to the standard icon below.
                if (img is System.Windows.Media.Imaging.BitmapImage || img is System.Windows.Media.DrawingImage)
                {
                    Image = img;
                    CustomIconVisibility = Visibility.Visible;
                    StandardIconVisibility = Visibility.Collapsed;
                    return;
                }
            }
            catch
            {
                // ignored
            }
            // Reached on a non-image result or on any exception from the converter: it clears
            // Image and restores the standard icon.
            Image = DependencyProperty.UnsetValue;
            CustomIconVisibility = Visibility.Collapsed;
            StandardIconVisibility = Visibility.Visible;
        }
    }
}
