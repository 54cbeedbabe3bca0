/*
 * Loads the list of access groups plus the group assigned to one id and type, then writes each
 * later change of the selected AccessGroup back to the database through ChangeSetting.
 */
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DB.DTO;
using PostSharp.Patterns.Model;
using Shared.DB.Enums;
using Shared.ViewModel;
using System.Collections.ObjectModel;

namespace GARDENOR.ViewModel
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTAccessGroupUsageViewModel : GTBindableBaseNoValidation
    {
        private long _id;
        private bool _isInit = false;
        private GTAccessGroupType _type;
        public GTTblAccessGroupDto AccessGroup { get; set; }
        public ObservableCollection<GTTblAccessGroupDto> AccessGroups { get; set; } =
        new ObservableCollection<GTTblAccessGroupDto>();

        protected override void ChangeSetting(string propertyName) {
            // Skips saving while FetchData is filling the fields and for changes of IsValid, so
            // loading a record does not write it straight back.
            if (!_isInit || propertyName == nameof(IsValid)) return;
            if (propertyName == nameof(AccessGroup))
                GTDataBase.GetInstance().SaveAccessGroupForGroup(_id, AccessGroup, _type);
        }

        public void FetchData(long id, GTAccessGroupType type) {
            // Cleared first, so that rebuilding the list and assigning AccessGroup below trigger
            // no save.
            _isInit = false;
            AccessGroups.Clear();
            AccessGroups.Add(new GTTblAccessGroupDto() { IntId = -1 }); // ohne Zuordnung

            foreach (var auth in GTDataBase.GetInstance().GetAllAuthorizationGroupViewModel()) {
                AccessGroups.Add(auth);
            }

            _id = id;
            _type = type;
            AccessGroup = GTDataBase.GetInstance().GetAccessGroupForGroup(id, type);

            _isInit = true;
        }
    }
}
