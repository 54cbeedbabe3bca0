/*
 * Holds the project-related state of the info view model as bindable properties: project folder,
 * release and ship-code selections, start keys, option lists and add-on paths. The collections are
 * created empty with private setters, so outside code changes their contents rather than swapping
 * the instances.
 */
using GARDENOR.Shared.DApp.Generic.ViewModel;
using GARDENOR.Shared.DApp.ViewModel;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace GARDENOR.Shared.DApp.Creo.UI
{
    public partial class GTCreoInfoViewModel : GTGenericInfoViewModel, IDisposable
    {
        #region ProjectInfomation

        /// <summary>
        /// Only code inside this class can assign it, and it has no initializer, so it stays null
        /// until then.
        /// </summary>
        public GTGenericConfigViewModel ProjectCsupViewModel
        { get; private set; }

        /// <summary>
        /// Starts as an empty string rather than null, unlike the other string properties here.
        /// </summary>
        public string ProjectDir { get; set; } = "";

        #endregion ProjectInformation     

        #region ComboBoxLists

        public string Release
        { get; set; }

        public GTGenericConfigViewModel SearchModeCproViewModel
        { get; private set; }

        public GTGenericConfigViewModel SearchModeCsupViewModel
        { get; private set; }

        /// <summary>
        /// Nested collection: each outer item is itself a collection of options.
        /// </summary>
        public ObservableCollection<ObservableCollection<JalleMexOptionsInfo>>
            SelectableConfigProsPaged { get; private set; } =
            new ObservableCollection<ObservableCollection<JalleMexOptionsInfo>>();


        public ObservableCollection<JalleMexOptionsInfo>
            SelectableConfigProViewModelAll { get; private set; } =
            new ObservableCollection<JalleMexOptionsInfo>();


        /// <summary>
        /// A separate instance from the full list above, so changing one does not change the other.
        /// </summary>
        public ObservableCollection<JalleMexOptionsInfo>
            SelectableConfigProViewModelAllFiltered { get; private set; } =
            new ObservableCollection<JalleMexOptionsInfo>();

        #endregion ComboBoxLists

        #region ProjectOptions

        /// <summary>
        /// Null until set, and nothing here checks it against ShipcodeRange.
        /// </summary>
        public string Shipcode
        { get; set; }

        /// <summary>
        /// Publicly settable, so the whole list can be replaced; the 17 codes are kept in this
        /// order, not sorted.
        /// </summary>
        public List<string> ShipcodeRange { get; set; } =
            new List<string>() { "D3", "ND2", "SF1", "SF2", "SF3", "D2", "SF4", "SF5", "SF6", "SF7", "ND1", "SF8", "SF9", "DSF1", "DSF2", "DSF3", "DSF4" };


        public string Startkey { get; set; }


        public ObservableCollection<GTPsfKeyUsageDto>
            StartKeyList { get; private set; } =
            new ObservableCollection<GTPsfKeyUsageDto>();


        public ObservableCollection<GTAddOnViewModel>
            TkAltPathNames { get; private set; } =
            new ObservableCollection<GTAddOnViewModel>();

        #endregion ProjectOptions
    }
}
