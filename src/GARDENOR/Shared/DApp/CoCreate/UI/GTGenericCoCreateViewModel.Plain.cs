using GARDENOR.Shared.DApp.Generic.ViewModel;
using PostSharp.Patterns.Model;

namespace GARDENOR.Shared.DApp.CoCreate.UI
{
    /// <summary>
    /// The source form of GTGenericCoCreateViewModel.cs, which holds the class as the weaver left
    /// it (aspect fields, bindings and an empty accessor body) and does not compile: here the
    /// licence list is a plain notifying property.
    /// </summary>
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public abstract class GTGenericCoCreateViewModel : GTGenericInfoViewModel
    {
        public GTCoCreateLicenseList LicenseList { get; set; }

        protected override void ChangeSetting(string propertyName)
        {
        }
    }
}
