/*
 * Gathers, for display, every config.pro and config.sup file and every prestart, start and stop
 * batch that a start of one project involves, each tagged with its location, its type and whether
 * it is used. The constructor does all the work: it takes the project name from the given model,
 * resolves the project, then fills ConfigPros from the model's config view models and Batches by
 * scanning folders with wildcard patterns. Nothing refills the lists later. Failures while reading
 * a source are swallowed, so that source simply contributes fewer or no entries.
 */
namespace GARDENOR.Shared.DApp.Creo.Definitions.ConfigValidation
{
    using System.IO;
    using System.Linq;
    using System.Collections.ObjectModel;
    using GARDENOR.Shared.DApp.Creo.Definitions.ConfigValidation.ViewModel;
    using GARDENOR.Core.DApp.Creo;
    using GARDENOR.Shared.DApp.Creo.UI;
    using GARDENOR.Shared.DApp.ViewModel;
    using PostSharp.Patterns.Model;
    using Api.Enums.ELROTRA;
    using global::Shared.Enums.ELROTRA;
    using global::Shared.Util;
    using global::Shared.ViewModel;

    /// <summary>
    /// Both collections are filled only in the constructor, so their order is the order of the
    /// calls there.
    /// </summary>
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class JalleMexDetailViewModel : GTBindableBaseNoValidation
    {
        /// <summary>
        /// The files a start of the project reads: its config.pro and config.sup files by where
        /// they come from (search-mode files are used only in search mode), and the prestart,
        /// start and stop batches of the folders the start searches.
        /// </summary>
        public JalleMexDetailViewModel(GTCreoInfoViewModel model)
        {
            // Created before the early return, so a view bound to them gets empty lists rather
            // than null when the project cannot be resolved.
            Batches = new ObservableCollection<GTBatchFileDetail>();
            ConfigPros = new ObservableCollection<GTConfgProDetail>();
            ProjectName = model.Name;
            // If the project is not available, only ProjectName is set.
            if (!model.Prj.TryGetTarget(out GTCreoProject prj)) return;

            // Search mode does not hide the search-mode files; it only sets their used flag, so
            // outside search mode they are still listed but marked unused.
            var searchMode = prj.Prj.TbxSearchMode == GTTbxSearchMode.Yes;
            // Config.pro sources are listed from Standard through Unit, Project and UserServer to
            // User, with each search-mode file right after its normal one; the private file has no
            // search-mode pair, and config.sup has no user entries.
            AddConfigProOrSub(model.GlobalCproViewModel, GTDetailLocation.Standard, GTDetailType.ConfigPro, true);
            AddConfigProOrSub(model.SearchModeCproViewModel, GTDetailLocation.Standard, GTDetailType.ConfigPro, searchMode);
            AddConfigProOrSub(model.UnitCproViewModel, GTDetailLocation.Unit, GTDetailType.ConfigPro, true);
            AddConfigProOrSub(model.UnitSearchmodeCproViewModel, GTDetailLocation.Unit, GTDetailType.ConfigPro, searchMode);
            AddConfigProOrSub(model.ProjectCproViewModel, GTDetailLocation.Project, GTDetailType.ConfigPro, true);
            AddConfigProOrSub(model.PrjSearchModeCproViewModel, GTDetailLocation.Project, GTDetailType.ConfigPro, searchMode);
            AddConfigProOrSub(model.UserFolderCproViewModel, GTDetailLocation.UserServer, GTDetailType.ConfigPro, true);
            AddConfigProOrSub(model.UserSearchmodeCproViewModel, GTDetailLocation.UserServer, GTDetailType.ConfigPro, searchMode);
            AddConfigProOrSub(model.PrivateCproViewModel, GTDetailLocation.User, GTDetailType.ConfigPro, true);
            AddConfigProOrSub(model.GlobalCsupViewModel, GTDetailLocation.Standard, GTDetailType.ConfigSup, true);
            AddConfigProOrSub(model.SearchModeCsupViewModel, GTDetailLocation.Standard, GTDetailType.ConfigSup, searchMode);
            AddConfigProOrSub(model.UnitCsupViewModel, GTDetailLocation.Unit, GTDetailType.ConfigSup, true);
            AddConfigProOrSub(model.UnitSearchModeCsupViewModel, GTDetailLocation.Unit, GTDetailType.ConfigSup, searchMode);
            AddConfigProOrSub(model.ProjectCsupViewModel, GTDetailLocation.Project, GTDetailType.ConfigSup, true);
            AddConfigProOrSub(model.PrjSearchModeCsupViewModel, GTDetailLocation.Project, GTDetailType.ConfigSup, searchMode);

            // As the start searches them: the user's folder only with the extension licence, stop
            // batches only where they are enabled, no prestart batch of the project in search mode.
            foreach (var (prefix, type) in new[] { ("prestart", GTDetailType.PreStartBatch), ("start", GTDetailType.StartBatch), ("stop", GTDetailType.StopBatch) })
            {
                // With stop batches disabled, no folder is scanned for them at all.
                if (type == GTDetailType.StopBatch && prj.SysEnv.EnableStopBatches != GTYesNo.Yes) continue;
                // The pattern is the prefix plus a wildcard, for example "start" gives
                // "start*.bat", which matches start.bat and start_tools.bat but not prestart.bat.
                AddBatchFile(GTAppUtil.GetStandardFolder("parametric"), prefix + "*.bat", GTDetailLocation.Standard, type);
                // Every current unit folder is scanned, but only when units are in use.
                if (GTGlobals.UseUnits())
                    foreach (var unitFolder in GTAppUtil.GetCurrentUnitFolders("parametric"))
                        AddBatchFile(unitFolder, prefix + "*.bat", GTDetailLocation.Unit, type);
                if (GTGlobals.HasAdvExtLic)
                    AddBatchFile(GTAppUtil.GetCurrentUserFolder("parametric"), prefix + "*.bat", GTDetailLocation.UserServer, type);
                // This skips the project folder for the prestart pass in search mode only; start
                // and stop batches of the project are always scanned.
                if (!searchMode || type != GTDetailType.PreStartBatch)
                    AddBatchFile(GTAppUtil.GetProjectFolder(prj.Prj.TxtApplprojectdir, "parametric"), prefix + "*.bat", GTDetailLocation.Project, type);
            }
        }

        public ObservableCollection<GTBatchFileDetail> Batches { get; set; }
        public ObservableCollection<GTConfgProDetail> ConfigPros { get; set; }
        public string ProjectName { get; set; }

        /// <summary>
        /// Every file that matches is recorded as used. If Directory.GetFiles throws, for example
        /// on a missing folder or an invalid path, nothing from that folder is added and the next
        /// folder is still scanned.
        /// </summary>
        private void AddBatchFile(
            string path,
            string needle,
            GTDetailLocation location,
            GTDetailType type)
        {
            try
            {
                var batchFiles = Directory.GetFiles(path, needle);
                foreach (var file in batchFiles)
                {
                    Batches.Add(new GTBatchFileDetail(file, location, type, true));
                }
            }
            catch { }
        }

        /// <summary>
        /// Each entry is cast to JalleMexOptionsInfo. A failing cast, or a null source, ends the
        /// loop through the empty catch, and entries added before the failure stay in the list.
        /// </summary>
        private void AddConfigProOrSub(GTGenericConfigViewModel entries, GTDetailLocation location, GTDetailType type, bool used)
        {
            try
            {
                foreach (JalleMexOptionsInfo configPro in entries)
                {
                    ConfigPros.Add(new GTConfgProDetail(configPro.FullName, location, type, used, configPro));
                }
            }
            catch { }
        }

        /// <summary>
        /// Flattens the config view models of all keys in the dictionary's own enumeration order
        /// and treats each entry like the single-source overload does.
        /// </summary>
        private void AddConfigProOrSub(System.Collections.Generic.IDictionary<string, GTGenericConfigViewModel> entries, GTDetailLocation location, GTDetailType type, bool used)
        {
            try
            {
                foreach (JalleMexOptionsInfo configPro in entries.SelectMany(kvp => kvp.Value))
                {
                    ConfigPros.Add(new GTConfgProDetail(configPro.FullName, location, type, used, configPro));
                }
            }
            catch { }
        }
    }
}
