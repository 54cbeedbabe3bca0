/*
 * Holds one key and value with a flag for whether they compared equal; the constructor sets all
 * three, and the NotifyPropertyChanged aspect on the class adds change notification.
 */
using GARDENOR.Shared.DApp.Creo.App;
using PostSharp.Patterns.Model;
using System.Printing.IndexedProperties;
using System.Windows;

namespace GARDENOR.Shared.DApp.Creo.Definitions.ConfigValidation.ViewModel
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTEnvironmentSettingCompare : global::Shared.ViewModel.GTBindableBaseNoValidation
    {
        public GTEnvironmentSettingCompare(string key, string value, bool isEquals)
        {
            Key = key;
            Value = value;
            IsEquals = isEquals;
        }

        /// <summary>
        /// The false initializer is overwritten by the only constructor, so this always starts as
        /// the passed value.
        /// </summary>
        public bool IsEquals { get; set; } = false;
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
