/*
 * Fills this view model from a SolidWorks project and collects add-in entries from the registry.
 * LoadFromProject reads the project behind a weak reference and copies its names, folders,
 * settings views, version, language and error state into properties. It also sends one
 * license-context message for each license server. ExtractNames looks up a toolkit entry's add-in
 * registry key and appends its title to a shared add-in list, skipping duplicates. ClearLicenses
 * empties the license view model if there is one.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using App_SolidWorks.DApp.SolidWorks.Enums;
using GARDENOR.ViewModel;
using GARDENOR.Core.DApp.SolidWorks;
using GARDENOR.Shared.DApp.Generic.ViewModel;
using GARDENOR.Shared.DApp.Creo;
using GARDENOR.DApp.SolidWorks.License.events;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using Shared.Messages.Impl;
using Shared.Util;
using Database.Model.System;

namespace GARDENOR.Shared.DApp.SolidWorks.UI
{
    public partial class GTSolidWorksInfoViewModel : GTGenericInfoViewModel, IDisposable
    {
        private void ExtractNames(GTToolkitEntryViewModel entry, ObservableCollection<GTAddOnViewModel> addInNames)
        {
            // Any failure in the lookup, including a key without a "Title" value, ends up in
            // AddNotFound, so the caller never sees an exception.
            try
            {
                // The entry's ProtkDat value names the subkey under the add-ins key in the local
                // machine hive.
                var regPath = $@"SOFTWARE\SolidWorks\AddIns\{entry.ProtkDat}";
                var msaddi = GTRegistryReaderUtil.ReadLocalMachine(regPath);
                if (msaddi == null)
                {
                    AddNotFound(entry, addInNames);
                    return;
                }
                var title = msaddi.GetValue("Title").ToString();
                // An entry counts as a duplicate only when both File and Name match, ignoring
                // case, so calling this twice for the same entry adds it once.
                var exist = addInNames.Any(x =>
                    string.Equals(x.File, entry.ConfigProPath, StringComparison.OrdinalIgnoreCase) &&
                    string.Equals(x.Name, entry.ProtkDat, StringComparison.OrdinalIgnoreCase));
                if (!exist)
                    addInNames.Add(new GTAddOnViewModel(entry.ConfigProPath, entry.ProtkDat, title, true));
            }
            catch
            {
                AddNotFound(entry, addInNames);
            }
        }
        private void LoadFromProject()
        {
            // Prj is a weak reference; if its target has been collected, the method returns and
            // leaves every property as it was.
            this.Prj.TryGetTarget(out var solidWorksProject);
            if (solidWorksProject == null)
                return;
            this.Name = solidWorksProject.Prj.ProjectName;
            this.ProjectDir = solidWorksProject.Prj.ProjectDir;
            this.DataDir = solidWorksProject.Prj.DataDir;
            // The install folder is chosen in priority order: the system environment value, then
            // the project's own folder if the version is user-selectable and that folder is set,
            // then the application's SolidWorks folder if it is still empty.
            this.InstallDir = solidWorksProject.SysEnv.InstallDir;
            if (solidWorksProject.Prj.Version == GTSolidWorksVersion.UserSelectable &&
                !solidWorksProject.Prj.InstallDir.IsEmpty())
                this.InstallDir = solidWorksProject.Prj.InstallDir;
            if (this.InstallDir.IsEmpty())
                this.InstallDir = solidWorksProject.App.AppDefinition.SolidWorksFolder;
            this.GlobalSldregViewModel = solidWorksProject.App.GetViewModel(GTConfigProType.Global);
            this.PdmSldregViewModel = solidWorksProject.App.GetViewModel(GTConfigProType.Searchmode);
            this.PrjPdmSldregViewModel = solidWorksProject.App.GetViewModel(GTConfigProType.ProjectSearchmode);
            this.ProjectSldregViewModel = solidWorksProject.App.GetViewModel(GTConfigProType.Project);
            this.PrivateSldregViewModel = solidWorksProject.App.GetViewModel(GTConfigProType.User);
            this.UnitSldregViewModel = solidWorksProject.App.GetUnitViewModel(GTConfigProType.Unit);
            this.UnitPdmSldregViewModel = solidWorksProject.App.GetUnitViewModel(GTConfigProType.UnitSearchmode);
            this.UserFolderSldregViewModel = solidWorksProject.App.GetViewModel(GTConfigProType.UserFolder);
            this.UserPdmSldregViewModel = solidWorksProject.App.GetViewModel(GTConfigProType.UserSearchmode);
            this.SelectableConfigProViewModelAll = solidWorksProject.App.GetViewModel(GTConfigProType.SelectableAll);
            this.SelectableConfigProsPaged = solidWorksProject.Model.SelectableConfigProsPaged;
            this.LicServers = solidWorksProject.App.LicServers;

            // Empty segments are dropped, so "a;;b;" yields two servers and two messages.
            var licServers = LicServers.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var licServer in licServers)
            {
                GTMessenger.Send(new GTAddSwLicContextMessage(licServer, solidWorksProject.App.GetLmUtilExe(),
                    solidWorksProject.SysEnv.TimeoutFlexNetServer.AsMilliseconds()));
            }

            this.LicCalc = solidWorksProject.SysEnv.ShowLics == GTYesNo.Yes;
            this.LangIsSelectable = solidWorksProject.SysEnv.StandardSystemEnvs.DisplayLangSel;
            this.AddInInfoModel = solidWorksProject.App.AddInInfoModel;
            this.Version = solidWorksProject.Prj.Version;
            this.Lang = solidWorksProject.Prj.Lang;
            // The error text is filled only when an error object exists and the project reports
            // errors; otherwise it is cleared to an empty string.
            this.ErrorMsg = solidWorksProject.ErrorObject != null && solidWorksProject.HasErrors ? solidWorksProject.ErrorObject.Error : "";
            // The warning text follows the same rule, using the application's error object and
            // warning flag.
            this.WarningMsg = solidWorksProject.App.GetError() != null && solidWorksProject.App.HasWarnings() ? solidWorksProject.App.GetError().Error : "";
            this.DefaultConfig = solidWorksProject.App.GetDefaultConfig(solidWorksProject, solidWorksProject.App);
            this.HasErrors = solidWorksProject.HasErrors;
            this.HasWarnings = solidWorksProject.HasWarnings;
        }
        private void ClearLicenses()
        {
            // If there is no license view model, this does nothing.
            LicenseViewModel?.ClearLics();
        }
    }
}
