/*
 * Reload rebuilds the option lists of this view model from its project, if the project can still
 * be obtained from Prj, running everything synchronously on the application dispatcher. It
 * replaces the full selectable list, then refills the existing filtered list from it. Unless the
 * caller asks for selectables only, it also replaces each configuration view model with a fresh
 * one from the project's app. If no project is obtained, the filtered list is left empty and
 * nothing else changes.
 */
using App_SolidWorks.DApp.SolidWorks.Enums;

using CreoApp.DApp.Creo;

using Newtonsoft.Json;

using PostSharp.Patterns.Model;

using System;
using System.Collections.ObjectModel;
using System.Linq;

using GARDENOR.Core.DApp.SolidWorks;
using GARDENOR.NETFramework;
using GARDENOR.Shared.DApp.Creo;
using GARDENOR.Shared.DApp.Generic.ViewModel;
using GARDENOR.Shared.DApp.Services;
using GARDENOR.Shared.DApp.ViewModel.Extensions;
using GARDENOR.Shared.DApp.ViewModel;
using GARDENOR.ViewModel;

namespace GARDENOR.Shared.DApp.SolidWorks.UI
{
    public partial class GTSolidWorksInfoViewModel : GTGenericInfoViewModel, IDisposable
    {
        public JalleMexOptionsInfo AddInInfoModel { get; set; }

        /// <summary>
        /// Excluded from Newtonsoft JSON serialization, like DefaultConfigChangeDate.
        /// </summary>
        [JsonIgnore] public ObservableCollection<GTAddOnViewModel> AddInNames { get; private set; }
        public string DataDir { get; set; }
        public string DefaultConfigLength { get; set; }
        private GTGenericConfigViewModel importConfig;
        private GTSolidWorksVersion solidWorksVersion;

        public GTGenericConfigViewModel GlobalSldregViewModel { get; private set; }

        [JsonIgnore] public string DefaultConfigChangeDate { get; set; }
        public string DefaultConfigDestination { get; set; }

        public void Reload(bool onlySelectables = false)
        {
            // Dispatcher.Invoke blocks the caller until the lists are rebuilt on the dispatcher
            // thread, so bound collections change only there.
            ServiceLocator.App.Dispatcher.Invoke(() =>
            {
                // Cleared before the project check, so a missing project leaves no stale entries.
                SelectableConfigProViewModelAllFiltered.Clear();

                if (Prj.TryGetTarget(out GTSolidWorksProject p))
                {
                    // A new collection instance on every reload, unlike the filtered list, which
                    // keeps its instance.
                    SelectableConfigProViewModelAll =
                        new ObservableCollection<JalleMexOptionsInfo>(p.App.GetViewModel(GTConfigProType.SelectableAll));

                    // Visible choose keys are appended after the app's selectable entries.
                    foreach (var model in from x in p.Model.SelectableChooseKeys
                                          where x.IsVisible
                                          select x)
                    {
                        SelectableConfigProViewModelAll.Add(model);
                    }

                    // An entry is kept if any ';'-separated file name has exactly one dot, e.g.
                    // "part.cfg" splits into 2 pieces, or contains any enabled tag ignoring case,
                    // e.g. tag "Ab" matches "my_ab_file"; "a.b.cfg" splits into 3 pieces and needs
                    // a tag match.
                    foreach (JalleMexOptionsInfo x in from x in SelectableConfigProViewModelAll
                                                       where x != null
                                                       where
                                                             Array.Exists(x.FileName.Split(';'), y => y.Split('.').Length == 2) ||
                                                             p.TagList.Where(t => t.Enabled).Any(s => Array.Exists(x.FileName.Split(';'), y => y.ToLower().Contains(s.Tag.ToLower())))
                                                       select x)
                    {
                        SelectableConfigProViewModelAllFiltered.Add(x);
                    }



                    // When true, only the two selectable lists are refreshed.
                    if (!onlySelectables)
                    {
                        GlobalSldregViewModel = p.App.GetViewModel(GTConfigProType.Global);

                        PdmSldregViewModel = p.App.GetViewModel(GTConfigProType.Searchmode);

                        PrjPdmSldregViewModel = p.App.GetViewModel(GTConfigProType.ProjectSearchmode);


                        ProjectSldregViewModel = p.App.GetViewModel(GTConfigProType.Project);

                        PrivateSldregViewModel = p.App.GetViewModel(GTConfigProType.User);

                        // Both unit models come from GetUnitViewModel rather than GetViewModel.
                        UnitSldregViewModel = p.App.GetUnitViewModel(GTConfigProType.Unit);

                        UnitPdmSldregViewModel =
                            p.App.GetUnitViewModel(GTConfigProType.UnitSearchmode);

                        UserFolderSldregViewModel = p.App.GetViewModel(GTConfigProType.UserFolder);
                        UserPdmSldregViewModel = p.App.GetViewModel(GTConfigProType.UserSearchmode);
                    }
                }
            });
        }
    }
}
