// Stand-in for MahApps.Metro.IconPacks (not served here): each icon shows the name of its kind,
// since the drawings of the icons are not to be had.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/iconpacks", "MahApps.Metro.IconPacks")]
[assembly: XmlnsPrefix("http://metro.mahapps.com/winfx/xaml/iconpacks", "iconPacks")]

namespace MahApps.Metro.IconPacks
{
    public enum PackIconMaterialKind
    {
        Account,
        ArrowLeft,
        ArrowUpBoldCircleOutline,
        Delete
    }

    public enum PackIconMaterialLightKind
    {
        Cog
    }

    public enum PackIconEntypoKind
    {
        Archive,
        Camera,
        Home,
        Plus,
        Users
    }

    public enum PackIconFontAwesomeKind
    {
        EnvelopeRegular
    }

    public enum PackIconVaadinIconsKind
    {
        Desktop
    }

    /// <summary>
    /// An icon of the kind given, shown as its name; a control, as MahApps' icons are.
    /// </summary>
    public abstract class PackIconBase<TKind> : ContentControl
    {
        public static readonly DependencyProperty KindProperty =
            DependencyProperty.Register(nameof(Kind), typeof(TKind), typeof(PackIconBase<TKind>),
                new PropertyMetadata(default(TKind), (d, e) => ((ContentControl)d).Content = e.NewValue?.ToString()));

        protected PackIconBase()
        {
            VerticalAlignment = VerticalAlignment.Center;
            // The change callback does not run for a kind equal to the default (the first one).
            Content = Kind?.ToString();
        }

        public TKind Kind
        {
            get => (TKind)GetValue(KindProperty);
            set => SetValue(KindProperty, value);
        }
    }

    public class PackIconMaterial : PackIconBase<PackIconMaterialKind>
    {
    }

    public class PackIconMaterialLight : PackIconBase<PackIconMaterialLightKind>
    {
    }

    public class PackIconEntypo : PackIconBase<PackIconEntypoKind>
    {
    }

    public class PackIconFontAwesome : PackIconBase<PackIconFontAwesomeKind>
    {
    }

    public class PackIconVaadinIcons : PackIconBase<PackIconVaadinIconsKind>
    {
    }
}
