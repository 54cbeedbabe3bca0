/*
 * Abstract bindable base for a detail with a location, name, type and Used flag; PostSharp's
 * NotifyPropertyChanged attribute adds change notification to these properties.
 */
using System;
using PostSharp.Patterns.Model;
using Shared.ViewModel;

namespace GARDENOR.Shared.DApp.Creo.Definitions.ConfigValidation
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public abstract class JalleMexDetail : GTBindableBaseNoValidation
    {
        public GTDetailLocation Location { get; set; }
        public string Name { get; set; }
        public GTDetailType Type { get; set; }

        public bool Used { get; set; }
    }
}
