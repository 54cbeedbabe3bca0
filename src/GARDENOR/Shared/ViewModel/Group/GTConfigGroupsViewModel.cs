using System.Collections.ObjectModel;
using GARDENOR.Shared.DB;
using Shared.DB.Enums;
using Shared.ViewModel;

namespace GARDENOR.Shared.ViewModel.Group
{
    /// <summary>
    /// The levels that hold settings: the global one first (its system environment is 1), then
    /// the units, computer groups and user groups of the database.
    /// </summary>
    public class GTConfigGroupsViewModel : ObservableCollection<GTConfigGroup>
    {
        public const long GlobalSystemEnvId = 1;

        public GTConfigGroupsViewModel()
        {
            Add(new GTConfigGroup(-1, "Standard", string.Empty, GlobalSystemEnvId, GTConfigType.Global, false, null));
            foreach (var group in GTDataBase.GetInstance().GetConfigGroups())
            {
                Add(group);
            }
        }
    }
}
