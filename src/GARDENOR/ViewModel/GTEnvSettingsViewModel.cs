/*
 * The environment settings of one system environment, loaded from GTDataBase with a blank row at
 * the end for adding a new setting. The constructor loads environment id 1. Saving the blank row
 * (id 0) appends another one, and deleting removes a row only after the database reports success.
 */
using System.Collections.ObjectModel;
using System.Linq;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DB.DTO;
using Shared.Extensions;

namespace GARDENOR.ViewModel
{
    public class GTEnvSettingsViewModel : ObservableCollection<GTTblSystemEnvAddDto>
    {
        public GTEnvSettingsViewModel()
        {
            FetchData(1L);
        }

        public void FetchData(long systemEnvId)
        {
            Clear();
            var list = GTDataBase.GetInstance().GetEnvSettings(systemEnvId);
            foreach (var entry in list)
            {
                Add(entry);
            }
            // OnSave treats id 0 as this row.
            Add(new GTTblSystemEnvAddDto() { IntSystemEnvId = systemEnvId, TxtParam = "", TxtParamValue = ""});
        }

        public GTTblSystemEnvAddDto OnSave(long id, string key, string value)
        {
            GTTblSystemEnvAddDto entry = this.First(x => x.IntSystemEnvAddId == id);
            // The check uses the row's stored TxtParam before key is assigned below, so the key
            // argument does not decide whether a save happens.
            if (entry.TxtParam.IsEmpty())
                return null;

            entry.TxtParamValue = value;
            entry.TxtParam = key;
            // Only the id comes back from the database; it is written onto the row so later saves
            // and deletes find it by that id.
            entry.IntSystemEnvAddId = GTDataBase.GetInstance().SaveEnvSetting(entry).IntSystemEnvAddId;
            
            if (id == 0L)
                Add(new GTTblSystemEnvAddDto { IntSystemEnvId = entry.IntSystemEnvId, TxtParam = "", TxtParamValue = ""});
            return entry;
        }

        internal void OnDelete(long id)
        {
            GTTblSystemEnvAddDto entry = this.First(x => x.IntSystemEnvAddId == id);
            
            if (GTDataBase.GetInstance().DeleteEnvSetting(entry))
                Remove(entry);
        }
    }

}
