/*
 * A fixed list of ten configuration areas. Each is a translated label built from a resource key,
 * and they appear in the order the Add calls are made.
 */
using System.Collections.ObjectModel;

namespace GARDENOR.ViewModel
{
    public class GTConfigAreaViewModel : ObservableCollection<GTConfigArea>
    {
        public GTConfigAreaViewModel()
        {
            // GTConfigArea translates each key when it is read, so these strings are keys rather
            // than display text.
            Add(new GTConfigArea("Config_Area_Client"));
            Add(new GTConfigArea("Config_Area_EnvAdd"));
            Add(new GTConfigArea("Config_Area_Sync"));
            Add(new GTConfigArea("Config_Area_GARDENORLicServer"));
            Add(new GTConfigArea("Config_Area_Net"));
            Add(new GTConfigArea("Config_Area_Creo"));
            Add(new GTConfigArea("Config_Area_Ced"));
            Add(new GTConfigArea("Config_Area_SolidWorks"));
            Add(new GTConfigArea("Config_Area_Inventor"));
            Add(new GTConfigArea("Config_Area_Wt"));
        }

    }
}
