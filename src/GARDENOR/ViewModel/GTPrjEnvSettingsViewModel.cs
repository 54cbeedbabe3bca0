/*
 * The extra environment settings of a project, loaded through GTDataBase for a project id and
 * project type, with a blank row at the end for new entries. For save and delete, the project type
 * chooses the application database: Creo, CED (GTModelingProject), SolidWorks, Inventor or
 * AutoCAD. A new database object is created for each call.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using GARDENOR.Core.DApp.AutoCad;
using GARDENOR.Core.DApp.CoCreate;
using GARDENOR.Core.DApp.Creo;
using GARDENOR.Core.DApp.Inventor;
using GARDENOR.Core.DApp.SolidWorks;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DB.DTO;
using CreoApp.Database;
using Database.Model.Templates.System;
using Shared.Extensions;
using App_CED.Database;

namespace GARDENOR.ViewModel
{
    public class GTPrjEnvSettingsViewModel : ObservableCollection<GTTblProjectEnvAddDto>
    {

        public void FetchData(long prjId, Type t)
        {
            this.Clear();
            GetEnvSettings(prjId, t);
            // This blank row is the one OnSave(0, t) saves; saving it adds a fresh blank row.
            Add(new GTTblProjectEnvAddDto() { IntProjectId = prjId, TxtParam = "", TxtParamValue = ""});
            
        }

        public GTTblProjectEnvAddDto OnSave(long id, Type t)
        {
            return SaveEnvSettings(id, t);
        }

        /// <summary>
        /// The int id is compared against the long IntProjectEnvAddId. If t matches none of the
        /// five project types, deleted stays false and the row stays in the list.
        /// </summary>
        internal void OnDelete(int id, Type t)
        {
            GTTblProjectEnvAddDto entry = this.First(x => x.IntProjectEnvAddId == id);

            bool deleted = false;
            if (t == typeof(GTCreoProject))
                deleted = new GTCreoDatabase().DeletePrjEnvAddSetting(entry);
            else if (t == typeof(GTModelingProject))
                deleted = new GTCedDatabase().DeletePrjEnvAddSetting(entry);
            else if (t == typeof(GTSolidWorksProject))
                deleted =  new GTSolidWorksDatabase().DeletePrjEnvAddSetting(entry);
            else if (t == typeof(GTInventorProject))
                deleted = new GTInventorDatabase().DeletePrjEnvAddSetting(entry);
            else if (t == typeof(GTAutoCadProject))
                deleted = new GTAutoCadDatabase().DeletePrjEnvAddSetting(entry);

            if (deleted)
                Remove(entry);
        }

        private void GetEnvSettings(long prjId, Type t)
        {
            var entries = GTDataBase.GetInstance().GetPrjEnvSettings(prjId, t);
            foreach (var entry in entries)
            {
                Add(entry);
            }
        }
        /// <summary>
        /// The empty check reads the row's stored TxtParam, so a row whose parameter name was never
        /// filled in is not saved and null is returned.
        /// </summary>
        private GTTblProjectEnvAddDto SaveEnvSettings(long id, Type t)
        {
            GTTblProjectEnvAddDto entry = this.First(x => x.IntProjectEnvAddId == id);
            if (entry.TxtParam.IsEmpty())
                return null;

            // If t matches none of the five types, this fresh DTO stays in place, and its default
            // id is what gets copied onto the entry.
            GTTblProjectEnvAddDto inserted = new GTTblProjectEnvAddDto();
            
            if (t == typeof(GTCreoProject))
                inserted = new GTCreoDatabase().SavePrjEnvAddSetting(entry);
            else if (t == typeof(GTModelingProject))
                inserted = new GTCedDatabase().SavePrjEnvAddSetting(entry);
            else if (t == typeof(GTSolidWorksProject))
                inserted = new GTSolidWorksDatabase().SavePrjEnvAddSetting(entry);
            else if (t == typeof(GTInventorProject))
                inserted = new GTInventorDatabase().SavePrjEnvAddSetting(entry);
            else if (t == typeof(GTAutoCadProject))
                inserted = new GTAutoCadDatabase().SavePrjEnvAddSetting(entry);

            // The database-assigned id is copied onto the list row so later saves and deletes look
            // the row up by it; the row object itself is kept.
            entry.IntProjectEnvAddId = inserted.IntProjectEnvAddId;

            // The new blank row takes its project id from the saved entry, so it belongs to the
            // same project.
            if (id == 0L)
                Add(new GTTblProjectEnvAddDto { IntProjectId = entry.IntProjectId, TxtParam = "", TxtParamValue = ""});
            return entry;
        }
    }
}
