/*
 * Base for bindable view models whose overrides report no per-property errors and take no action
 * on setting changes.
 */
namespace Shared.ViewModel
{
    using PostSharp.Patterns.Model;

    using System.ComponentModel.DataAnnotations;

    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public abstract class GTBindableBaseNoValidation : GTBindableBase
    {
        private string _error;

        public override string Error => _error;

        public override string this[string columnName]
        {
            get
            {
                // An empty string means no error, for any column name.
                return string.Empty;
            }
        }

        protected override void ChangeSetting(string propertyName)
        {

        }
    }
}
