/*
 * Holds one grouping entry for data binding, with setters that keep dependent display values in
 * step. A changed Color also applies a custom background, a Description change re-announces
 * DescriptionVisibility, and a changed Image is copied into DisplayedImage. GroupType decides
 * whether the entry is editable.
 */
using PostSharp.Patterns.Model;
using Shared.Util;
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using Shared.Enums;
using Shared.Extensions;
using Shared.ViewModel;

namespace Shared.DB.Model
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class JalleMexGroupingDto : GTColoredBindableBase
    {
        private string _color;
        private string _description;
        private JalleMexGrouping _groupType;
        private string _image;
        private string _displayedImage;
        private SolidColorBrush _foreGroundStyle;

        public string Name { get; set; }

        public string Color
        {
            get
            {
                return _color;
            }
            set
            {
                if (SetProperty(ref _color, value))
                    SetCustomBackground(value);
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                SetProperty(ref _description, value);
                // Raised on every assignment, even when SetProperty reports no change, so bound
                // visibility is always refreshed.
                OnPropertyChanged(nameof(DescriptionVisibility));
            }
        }

        public Visibility DescriptionVisibility
        {
            get
            {
                // Null, empty or whitespace-only text (for example "  ", which trims to empty)
                // collapses the description.
                return Description == null ? Visibility.Collapsed : (Description.Trim().IsEmpty() ? Visibility.Collapsed : Visibility.Visible);
            }
        }

        public string DisplayedImage
        {
            get
            {
                // With no stored name, the string attribute of GroupType is shown. Otherwise a
                // name such as "a.png" is combined with the projects image folder path.
                return _displayedImage.IsEmpty() ? GTEnumHelperUtil.GetStringAttribute(GroupType) : Path.Combine(GTAppUtil.GetProjectsImageFolder(null, false), _displayedImage);
            }
            set
            {
                SetProperty(ref _displayedImage, value);
            }
        }

        public JalleMexGrouping GroupType
        {
            get { return _groupType; }
            set
            {
                SetProperty(ref _groupType, value);
                // ReadOnly is recomputed on every assignment, even when SetProperty reports no
                // change; only Custom stays editable.
                ReadOnly = value != JalleMexGrouping.Custom;
            }
        }

        public string Image
        {
            get { return _image; }
            set
            {
                // Only a real change overwrites DisplayedImage. Setting DisplayedImage directly
                // leaves Image untouched.
                if (SetProperty(ref _image, value))
                    DisplayedImage = value;
            }
        }

        public long IntId { get; set; }

        public bool Locked { get; set; }


        public SolidColorBrush OptimalForeGround
        {
            get { return _foreGroundStyle; }
            // Stores the brush without calling SetProperty.
            set { _foreGroundStyle = value; }
        }

        public long Pos { get; set; }

        public bool ReadOnly { get; set; }

        public bool ShowInApp { get; set; }
    }
}
