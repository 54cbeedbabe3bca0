/*
 * Rebuilds the selectable configuration lists and the per-scope configuration view models of this
 * view model from its weakly referenced project, and offers static lookups over add-on view model
 * collections. RefreshSelectableAllProperty fills the full selectable list from the app's
 * SelectableAll view model plus the model's visible keys, then keeps in a filtered list the
 * entries whose file names look like library or add-in files or contain an enabled project tag.
 * Unless only selectables are asked for, it then reloads the data and UI view models of every
 * configuration scope. The static helpers match add-ons by file and name ignoring case, or resolve
 * an id through a chain of ever looser matches.
 */
using App_Inventor.DApp.Inventor.Enums;
using CreoApp.DApp.Creo;
using GARDENOR.Core.DApp.Inventor;
using GARDENOR.Shared.DApp.Creo;
using GARDENOR.Shared.DApp.Generic.ViewModel;
using GARDENOR.Shared.DApp.ViewModel;
using GARDENOR.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

#pragma warning disable IDE0060 // Remove unused parameter
namespace GARDENOR.Shared.DApp.Inventor.UI
{
    public partial class GTInventorInfoViewModel : GTGenericInfoViewModel
    {



        #region Get_Set Differe

        #endregion Get_Set Differe

        #region Viewmodel

        #region SelectableAll

        /// <summary>
        /// Calls the base refresh first, then rebuilds this class's own lists; pass true to skip
        /// reloading the scope view models.
        /// </summary>
        public void RefreshSelectableAllProperty(bool onlySelectables = false)
        {
            // Call base method
            base.RefreshSelectableAllProperty();
            // Refresh Selectable Config
            SelectableConfigProViewModelAllFiltered.Clear();
            // The filtered list is already cleared here, so if the project is gone it stays empty
            // while the full list keeps its previous contents.
            GTInventorProject p;
            // Prj is a weak reference; when its target has been collected the refresh stops here.
            if (!Prj.TryGetTarget(out p))
                return;
            // A new collection is built from the app's list, so the visible model keys appended
            // below go into this collection.
            SelectableConfigProViewModelAll = new ObservableCollection<JalleMexOptionsInfo>(p.App.GetViewModel(GTConfigProType.SelectableAll));
            foreach (JalleMexOptionsInfo s in p.Model.SelectableChooseKeys.Where(x => x.IsVisible))
            {
                // Only keys flagged IsVisible are appended, after the app's own entries.
                SelectableConfigProViewModelAll.Add(s);
            }
            //Add bibliotheque to have the ability to select it and create a revision of bibliotheque
            foreach (JalleMexOptionsInfo s in SelectableConfigProViewModelAll.Where(x =>
                x?.FileName.Split(';').Any(y => (y.Split('.').Length == 2 || y.EndsWith(".addin")) ||
                p.TagList.Where(t => t.Enabled).Any(s => y.ToLower().Contains(s.Tag.ToLower()))) == true))
            {
                // An entry is kept when any ';'-separated part of its FileName has exactly one dot
                // ("Lib.ipt" splits into 2 pieces, "a.b.ipt" into 3), ends with ".addin"
                // (case-sensitive), or contains an enabled tag ignoring case; null entries give
                // null, which fails the == true test.
                SelectableConfigProViewModelAllFiltered.Add(s);
            }
            // With onlySelectables set, the scope view models below keep their current values.
            if (onlySelectables is true) return;

            //Refresh other elements
            GlobalXmlViewModel = p.App.GetViewModel(GTConfigProType.Global);
            PdmXmlViewModel = p.App.GetViewModel(GTConfigProType.Searchmode);
            PrjPdmXmlViewModel = p.App.GetViewModel(GTConfigProType.ProjectSearchmode);
            ProjectXmlViewModel = p.App.GetViewModel(GTConfigProType.Project);
            PrivateXmlViewModel = p.App.GetViewModel(GTConfigProType.User);
            // The unit scopes are loaded through the unit-specific getters, unlike the other
            // scopes.
            UnitXmlViewModel = p.App.GetUnitViewModel(GTConfigProType.Unit);
            UnitPdmXmlViewModel = p.App.GetUnitViewModel(GTConfigProType.UnitSearchmode);
            UserFolderXmlViewModel = p.App.GetViewModel(GTConfigProType.UserFolder);
            UserPdmXmlViewModel = p.App.GetViewModel(GTConfigProType.UserSearchmode);

            //UI: Refresh other elements
            GlobalUiXmlViewModel = p.App.GetUiViewModel(GTConfigProType.Global);
            PdmUiXmlViewModel = p.App.GetUiViewModel(GTConfigProType.Searchmode);
            PrjPdmUiXmlViewModel = p.App.GetUiViewModel(GTConfigProType.ProjectSearchmode);
            ProjectUiXmlViewModel = p.App.GetUiViewModel(GTConfigProType.Project);
            PrivateUiXmlViewModel = p.App.GetUiViewModel(GTConfigProType.User);
            // The UI unit scopes likewise use the unit-specific UI getter.
            UnitUiXmlViewModel = p.App.GetUnitUiViewModel(GTConfigProType.Unit);
            UnitPdmUiXmlViewModel = p.App.GetUnitUiViewModel(GTConfigProType.UnitSearchmode);
            UserFolderUiXmlViewModel = p.App.GetUiViewModel(GTConfigProType.UserFolder);
            UserPdmUiXmlViewModel = p.App.GetUiViewModel(GTConfigProType.UserSearchmode);
        }

        #endregion SelectableAll

        #region Add-In Add-Inventor

        /// <summary>
        /// Returns the first add-on whose File equals addIn and whose Name equals id, both ignoring
        /// case, or null when none matches.
        /// </summary>
        public static GTAddOnViewModel GetAddOnFromName(IEnumerable<GTAddOnViewModel> @this, string id, string addIn)
        {
            return @this.FirstOrDefault(x => string.Equals(x.File, addIn, StringComparison.OrdinalIgnoreCase) && string.Equals(x.Name, id, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Same match as GetAddOnFromName, with the name passed as name.
        /// </summary>
        public static GTAddOnViewModel GetAddOn(IEnumerable<GTAddOnViewModel> @this, string name, string addIn)
        {
            return @this.FirstOrDefault(x => string.Equals(x.File, addIn, StringComparison.OrdinalIgnoreCase) && string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Tries five matches in turn and stops at the first hit; Values is always the pair File
        /// then ClassId of the add-on found.
        /// </summary>
        public static GTConfigValuesCollectionInfo GetClassIdInAddinGIS(IEnumerable<GTAddOnViewModel> @this, string id)
        {
            GTConfigValuesCollectionInfo configValue = new GTConfigValuesCollectionInfo();
            //Get Id by display name
            GTAddOnViewModel find1 = @this.FirstOrDefault(x => x.Name == id && x.DisplayName != Path.GetFileName(x.File));
            // First try: exact Name match whose DisplayName differs from the file name of its
            // File; only here the key keeps id as given.
            if (!(find1 is null))
            {
                configValue.Configkey = id;
                configValue.Values = new[] { find1.File, find1.ClassId };
            }
            else
            {
                //Get class id by UniqueName
                GTAddOnViewModel find2 = @this.FirstOrDefault(x => x.ClassId == id);
                // Second try: id taken as an exact ClassId; the key becomes that add-on's
                // DisplayName.
                if (!(find2 is null))
                {
                    configValue.Configkey = find2.DisplayName;
                    configValue.Values = new[] { find2.File, find2.ClassId };
                }
                else
                {
                    //Get class id by Name
                    GTAddOnViewModel find3 = @this.FirstOrDefault(x => x.Name == id);
                    // Third try: exact Name match, now without the DisplayName condition.
                    if (!(find3 is null))
                    {
                        configValue.Configkey = find3.DisplayName;
                        configValue.Values = new[] { find3.File, find3.ClassId };
                    }
                    else
                    {
                        //Get class id by DisplayName
                        GTAddOnViewModel find4 = @this.FirstOrDefault(x => x.DisplayName == id);
                        // Fourth try: exact DisplayName; the fifth repeats it ignoring case, so
                        // "MyTool" finds "mytool" only there.
                        if (!(find4 is null))
                        {
                            configValue.Configkey = find4.DisplayName;
                            configValue.Values = new[] { find4.File, find4.ClassId };
                        }
                        else
                        {
                            //Get class id by DisplayName ignored
                            GTAddOnViewModel find5 = @this.FirstOrDefault(x => string.Equals(x.DisplayName, id, StringComparison.OrdinalIgnoreCase));
                            if (!(find5 is null))
                            {
                                configValue.Configkey = find5.DisplayName;
                                configValue.Values = new[] { find5.File, find5.ClassId };
                            }
                            else
                            {
                                // When nothing matches, the key and both values hold the same
                                // marker string, so callers get an object rather than null.
                                configValue.Configkey = "!NOT_FOUND";
                                configValue.Values = new[] { "!NOT_FOUND", "!NOT_FOUND" };
                            }
                        }
                    }
                }
            }

            return configValue;
        }

        #endregion Add-In Add-Inventor

        #endregion Viewmodel
    }
}
