/*
 * Holds a user-right group's display name and colour as a bindable WPF object whose validation
 * hooks report no errors.
 */
using PostSharp.Patterns.Model;
using Shared.ViewModel;
using System.Windows.Media;

namespace GARDENOR.Shared.DB.DTO
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTUserRightGroupDto : GTBindableBase
    {
        private string _error;
        private SolidColorBrush _groupColor;
        private string _groupName;

        public override string Error {
            get
            {
                return _error;
            }
        }

        public SolidColorBrush GroupColor { get => _groupColor; set => _groupColor = value; }
        public string GroupName { get => _groupName; set => _groupName = value; }

        /// <summary>
        /// Every column is valid: an empty string is returned whatever name is asked for.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Property changes trigger no further work for this type.
        /// </summary>
        protected override void ChangeSetting(string propertyName)
        {
        }
    }
}
