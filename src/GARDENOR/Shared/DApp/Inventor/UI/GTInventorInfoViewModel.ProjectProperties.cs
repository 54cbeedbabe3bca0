/*
 * Holds the per-project state behind an Inventor project info view. The project is referenced
 * weakly, together with the language it was loaded with, add-in lists and configuration view
 * models. Two setters have side effects that need a live project. Lang records a user
 * customization when the chosen language differs from the original. SelectedIndex stores the new
 * index in a shared helper keyed by the project. When the project has been collected, both setters
 * still store the value but skip these side effects.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using App_Inventor.DApp.Inventor.Enums;
using CommunityToolkit.Mvvm.DependencyInjection;
using CreoApp.DApp.Creo.UI.Starter.Helper;
using GARDENOR.Core.DApp.Inventor;
using GARDENOR.Shared.DApp;
using GARDENOR.Shared.DApp.Generic.ViewModel;
using GARDENOR.Shared.DApp.ViewModel;
using global::Shared;
using global::Shared.DApp.Generic;
using global::Shared.Enums;
using global::Shared.Enums.ELROTRA;

namespace GARDENOR.Shared.DApp.Inventor.UI {
    public partial class GTInventorInfoViewModel : GTGenericInfoViewModel {
        /// <summary>
        /// The info view model of one Inventor project. The project is held weakly; origLang is the
        /// language the project was loaded with (Lang stores a customization only when it differs).
        /// </summary>
        public GTInventorInfoViewModel( GTInventorProject prj, string origLang ) {
            // Because the reference is weak, every later use of the project has to go through
            // TryGetTarget.
            Prj = new WeakReference<GTInventorProject>( prj );
            OrigLang = origLang;
            SelectableConfigProViewModelAllFiltered = new ObservableCollection<JalleMexOptionsInfo>();
            GlobalAddInsDependent = new ObservableCollection<global::GARDENOR.ViewModel.GTAddOnViewModel>();
            GlobalAddInsIndependent = new ObservableCollection<global::GARDENOR.ViewModel.GTAddOnViewModel>();
            UserAddInsDependent = new ObservableCollection<global::GARDENOR.ViewModel.GTAddOnViewModel>();
            UserAddInsIndependent = new ObservableCollection<global::GARDENOR.ViewModel.GTAddOnViewModel>();
            GardenorAddIns = new ObservableCollection<global::GARDENOR.ViewModel.GTAddOnViewModel>();
            // prj is dereferenced directly here, so the constructor needs a non-null project. A
            // null result from GetLangToShow yields an empty language list.
            InstalledLang = new ObservableCollection<GTInventorLang>( prj.GetLangToShow() ?? new System.Collections.Generic.List<GTInventorLang>() );
        }

        public App_Inventor.DApp.Inventor.Enums.GTInventorLang Lang {
            get => _lang;
            set {
                // The result of SetProperty is not checked here, unlike in SelectedIndex.
                // Assigning the same differing language again still reaches the customization
                // call.
                SetProperty( ref _lang, value );
                if( !Prj.TryGetTarget( out var prj ) )
                    return;
                // The language's string attribute is compared with OrigLang using ordinal
                // string.Equals. For example, with OrigLang "en" and a chosen language whose
                // attribute is "de", "invLang" = "de" is added for prj.Id. Choosing back a
                // language whose attribute is "en" adds nothing, and this setter removes no
                // earlier entry.
                if (!string.Equals(value.GetStringAttribute(), OrigLang))
                {
                    GTGlobals.UserCustomization.AddUserCustomization( prj.Id,"invLang" ,value.GetStringAttribute());
                }

            }
        }

        public GTYesNo LangIsSelectable {
            get;
            private set;
        }

        public bool LicCalc {
            get;
            set;
        }

        public string LicServers {
            get;
            private set;
        }

        public string Name {
            get;
            set;
        }
        /// <summary>
        /// Assigned only in the constructor and read by the Lang setter as the baseline for
        /// customization.
        /// </summary>
        public string OrigLang {
            get;
        }
        public GTGenericConfigViewModel PdmUiXmlViewModel {
            get;
            private set;
        }

        public GTGenericConfigViewModel PdmXmlViewModel {
            get;
            private set;
        }

        public GTGenericConfigViewModel PrivateUiXmlViewModel {
            get;
            private set;
        }

        public GTGenericConfigViewModel PrivateXmlViewModel {
            get;
            private set;
        }

        public WeakReference<GTInventorProject> Prj {
            get;
        }

        public GTGenericConfigViewModel PrjPdmUiXmlViewModel {
            get;
            private set;
        }

        public GTGenericConfigViewModel PrjPdmXmlViewModel {
            get;
            private set;
        }
        public string ProjectDir {
            get;
            set;
        }

        public GTGenericConfigViewModel ProjectUiXmlViewModel {
            get;
            private set;
        }
        public GTGenericConfigViewModel ProjectXmlViewModel {
            get;
            private set;
        }

        public ObservableCollection<ObservableCollection<JalleMexOptionsInfo>>
                SelectableConfigProsPaged {
            get;
            private set;
        }
        public ObservableCollection<JalleMexOptionsInfo> SelectableConfigProViewModelAll {
            get;
            set;
        }
        public ObservableCollection<JalleMexOptionsInfo> SelectableConfigProViewModelAllFiltered {
            get;
            private set;
        }

        public int SelectedIndex {
            get => _selectedIndex;
            set {
                // The setter returns early when the index did not change, Prj is null, or the
                // project was collected. Otherwise the helper is written once per real change.
                if( !SetProperty( ref _selectedIndex, value ) || Prj == null || !Prj.TryGetTarget( out var prj ) )
                    return;
                // The helper comes from the default Ioc container. If no GTSelectedInfoHelper is
                // registered, the index is kept only in this view model.
                var selectedInfoHelper = Ioc.Default.GetService<GTSelectedInfoHelper>();
                if( selectedInfoHelper != null )
                    selectedInfoHelper[ prj ] = SelectedIndex;
            }
        }
        /// <summary>
        /// Backing field for the SortPos override, so the base class's sort position reads and
        /// writes this row count.
        /// </summary>
        private int RowCount;
        public override int SortPos {
            get => RowCount;
            set => RowCount = value;
        }

        public GTObservableConcurrentDictionary<string, GTGenericConfigViewModel> UnitPdmUiXmlViewModel {
            get;
            private set;
        }

        public GTObservableConcurrentDictionary<string, GTGenericConfigViewModel> UnitPdmXmlViewModel {
            get;
            private set;
        }

        public GTObservableConcurrentDictionary<string, GTGenericConfigViewModel> UnitUiXmlViewModel {
            get;
            private set;
        }
    }
}
