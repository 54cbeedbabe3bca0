/*
 * Fills an Inventor info view model from a project held through a weak reference, copying paths,
 * configuration view models, licence servers, mode flags, language and error or warning state.
 * LoadFromProject does all the copying and returns early when the project is gone, leaving earlier
 * values in place. FindName resolves an add-in id to a readable name by walking five add-in lists
 * in a fixed order. GetDisplayName pulls a display name out of raw text lines, preferring a plain
 * tag over a language-specific one.
 */
using System;
using System.ComponentModel;
using System.Linq;
using App_Inventor.DApp.Inventor.Enums;
using GARDENOR.Shared.DApp.Creo;
using GARDENOR.ViewModel;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using GARDENOR.Core.DApp.Inventor;
using GARDENOR.Shared.DApp.ViewModel;
using PostSharp.Patterns.Model;
using System.IO;
using GARDENOR.Shared.DApp.Generic.ViewModel;

namespace GARDENOR.Shared.DApp.Inventor.UI
{
    public partial class GTInventorInfoViewModel : GTGenericInfoViewModel
    {
        /// <summary>
        /// Looks up an add-in's display name by id, searching Gardenor, user-dependent,
        /// user-independent, global-dependent, then global-independent add-ins, and returns the
        /// first non-empty hit. An entry whose display name equals its file name is skipped, so a
        /// name that merely repeats the file does not shadow a real one in a later list. Returns
        /// null when no list matches.
        /// </summary>
        private string FindName(string id)
        {                       
                // The `?.` yields null when nothing matches, and IsEmpty then sends the search on
                // to the next list.
                var displayName = GardenorAddIns.FirstOrDefault(x => x.Name == id && x.DisplayName != System.IO.Path.GetFileName(x.File))?.DisplayName;
                if (!displayName.IsEmpty()) return displayName;
                displayName = UserAddInsDependent.FirstOrDefault(x => x.Name == id && x.DisplayName != System.IO.Path.GetFileName(x.File))?.DisplayName;
                if (!displayName.IsEmpty()) return displayName;
                displayName = UserAddInsIndependent.FirstOrDefault(x => x.Name == id && x.DisplayName != System.IO.Path.GetFileName(x.File))?.DisplayName;
                if (!displayName.IsEmpty()) return displayName;
                displayName = GlobalAddInsDependent.FirstOrDefault(x => x.Name == id && x.DisplayName != System.IO.Path.GetFileName(x.File))?.DisplayName;
                return !displayName.IsEmpty() ? displayName : GlobalAddInsIndependent.FirstOrDefault(x => x.Name == id && x.DisplayName != System.IO.Path.GetFileName(x.File))?.DisplayName;
        }

        /// <summary>
        /// Takes the text split into lines and the language code used to match the Language
        /// attribute; returns string.Empty, not null, when neither tag form is present.
        /// </summary>
        private string GetDisplayName(string[] lines,string lang)
        {
            // LastOrDefault means the final matching line wins when the tag appears more than
            // once.
            var line = lines.LastOrDefault(x => x.Contains("<DisplayName>"));
            if (!line.IsEmpty())
            {
                return ExtractValue(line, "<DisplayName>", "</DisplayName>");                
            }

            // Only reached when no plain tag exists; for lang "en" it searches for `DisplayName
            // Language="en">`, so a name in another language is ignored.
            line = lines.LastOrDefault(x => x.Contains($"DisplayName Language=\"{lang}\">"));
            return line.IsEmpty()?string.Empty:ExtractValue(line, $"DisplayName Language=\"{lang}\">", "</DisplayName>");
        }

        #region PRIVATE METHODS     

        private void LoadFromProject()
        {
            // Prj is a weak reference, so target is null once the project has been collected or
            // was never set; returning here keeps every property from the previous load.
            Prj.TryGetTarget(out var target);
            if (target == null) return;

            Name = target.Prj.ProjectName;
            ProjectDir = target.Prj.ProjectDir;
            DataDir = target.Prj.DataDir;
            InstallDir = target.SysEnv.InstallDir;
            // Install directory priority: the system environment value, replaced by the project's
            // own directory only for Installed projects that set one. For example, an Installed
            // project with an empty InstallDir keeps the system value.
            if (target.Prj.Version == GTInventorVersion.Installed && !target.Prj.InstallDir.IsEmpty())
                InstallDir = target.Prj.InstallDir;
            // Last fallback, used when both earlier sources left the path empty.
            if(InstallDir.IsEmpty()) InstallDir=target.App.AppDefinition.InventorFolder;
            // Each configuration scope gets a data view model here and a matching UI view model
            // below; unit scopes use separate unit getters.
            GlobalXmlViewModel = target.App.GetViewModel(GTConfigProType.Global);
            PdmXmlViewModel = target.App.GetViewModel(GTConfigProType.Searchmode);
            PrjPdmXmlViewModel = target.App.GetViewModel(GTConfigProType.ProjectSearchmode);
            ProjectXmlViewModel = target.App.GetViewModel(GTConfigProType.Project);
            PrivateXmlViewModel = target.App.GetViewModel(GTConfigProType.User);
            UnitXmlViewModel = target.App.GetUnitViewModel(GTConfigProType.Unit);
            UnitPdmXmlViewModel = target.App.GetUnitViewModel(GTConfigProType.UnitSearchmode);
            UserFolderXmlViewModel = target.App.GetViewModel(GTConfigProType.UserFolder);
            UserPdmXmlViewModel = target.App.GetViewModel(GTConfigProType.UserSearchmode);

            SelectableConfigProViewModelAll = target.App.GetViewModel(GTConfigProType.SelectableAll);
            SelectableConfigProsPaged = target.Model.SelectableConfigProsPaged;
            GlobalUiXmlViewModel = target.App.GetUiViewModel(GTConfigProType.Global);
            PdmUiXmlViewModel = target.App.GetUiViewModel(GTConfigProType.Searchmode);
            PrjPdmUiXmlViewModel = target.App.GetUiViewModel(GTConfigProType.ProjectSearchmode);
            ProjectUiXmlViewModel = target.App.GetUiViewModel(GTConfigProType.Project);
            PrivateUiXmlViewModel = target.App.GetUiViewModel(GTConfigProType.User);
            UnitUiXmlViewModel = target.App.GetUnitUiViewModel(GTConfigProType.Unit);
            UnitPdmUiXmlViewModel = target.App.GetUnitUiViewModel(GTConfigProType.UnitSearchmode);
            UserFolderUiXmlViewModel = target.App.GetUiViewModel(GTConfigProType.UserFolder);
            UserPdmUiXmlViewModel = target.App.GetUiViewModel(GTConfigProType.UserSearchmode);

            LicServers = target.App.LicServers;
            CanSelectMode = target.SysEnv.CanSelectMode;
            UseReadOnlyMode = target.Prj.UseReadOnlyMode;
            LangIsSelectable = target.SysEnv.StandardSystemEnvs.DisplayLangSel;
            Version = target.Prj.Version;
            Lang = target.Prj.Lang;
            // Yields an empty string unless an error object exists and HasErrors is set, so a
            // stale error object alone shows nothing.
            ErrorMsg = target.ErrorObject != null && target.HasErrors ? target.ErrorObject.Error :"";
            // The warning text comes from the app's error object and needs both that object and
            // HasWarnings.
            WarningMsg = target.App.GetError()!=null && target.App.HasWarnings()?target.App.GetError().Error: "";
            HasErrors = target.HasErrors;
            HasWarnings = target.HasWarnings;
        }

         #endregion PRIVATE METHODS
    }
}
