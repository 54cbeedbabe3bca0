/*
 * Holds config options in an observable collection, filled from the given sequence in its order so
 * bound views start with those items.
 */
namespace GARDENOR.Shared.DApp.Creo.Definitions.ConfigValidation
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    using GARDENOR.Shared.DApp.Creo.App;

    public class GTDuplicationViewModel : ObservableCollection<GTPtcConfigOption>
    {
        public GTDuplicationViewModel(IEnumerable<GTPtcConfigOption> lists)
        {
            // Every item is added as given, duplicates included; a null sequence throws here.
            foreach (var g in lists)
            {
                this.Add(g);
            }
        }
    }
}
