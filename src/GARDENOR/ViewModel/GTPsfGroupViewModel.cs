/*
 * Reloads the collection with PSF key usage rows for an id and access group type, ordered by
 * SortPos.
 */
namespace GARDENOR.ViewModel
{
    using GARDENOR.Shared.DB;
    using GARDENOR.Shared.DB.DTO;
    using System.Collections.ObjectModel;
    using System.Linq;
    using global::Shared.DB.Enums;

    public class GTPsfGroupViewModel : ObservableCollection<GTPsfKeyUsageDto>
    {
        public void Fetch(long id, GTAccessGroupType type)
        {
            this.Clear();

            // The Where test runs lazily against items already added, so only the first row per
            // DisplayName in sort order is kept.
            foreach (var item in GTDataBase.GetInstance().GetPsfKeyUsage(id, type).OrderBy( x => x.SortPos).Where(l => !this.Any(x => string.Equals(x.DisplayName , l.DisplayName))))
            {
                this.Add(item);
            }
        }
    }
}
