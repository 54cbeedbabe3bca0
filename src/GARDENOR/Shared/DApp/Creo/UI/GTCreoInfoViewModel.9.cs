using GARDENOR.ViewModel;
using GARDENOR.Shared.DApp.Generic.ViewModel;
using GARDENOR.Shared.DApp.ViewModel;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.DB.Model;
using Shared.Enums.ELROTRA;
using PostSharp.Patterns.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using static GARDENOR.Shared.ELROTRAOptions;

namespace GARDENOR.Shared.DApp.Creo.UI
{
    [NotifyPropertyChanged]
    public partial class GTCreoInfoViewModel : GTGenericInfoViewModel, IDisposable
    {
        /// <summary>
        /// Property change notification for this view model comes from the NotifyPropertyChanged
        /// aspect on the class, so setters here raise no events by hand.
        /// </summary>
        public GTCreoInfoViewModel()
            : base()
        {


        }

        private GTGenericConfigViewModel _searchModeCsupViewModel;
        public GTGenericConfigViewModel SearchModeCsupViewModel
        {
            get { return _searchModeCsupViewModel; }
            private set { _searchModeCsupViewModel = value; }
        }

        private GTGenericConfigViewModel _projectCsupViewModel;
        public GTGenericConfigViewModel ProjectCsupViewModel
        {
            get { return _projectCsupViewModel; }
            private set { _projectCsupViewModel = value; }
        }


        private GTGenericConfigViewModel _searchModeCproViewModel;
        public GTGenericConfigViewModel SearchModeCproViewModel
        {
            get { return _searchModeCproViewModel; }
            private set { _searchModeCproViewModel = value; }
        }

        /// <summary>
        /// Each inner collection is one page of selectable project options. It starts empty rather
        /// than null, so bindings can enumerate it before any page is built.
        /// </summary>
        private ObservableCollection<ObservableCollection<JalleMexOptionsInfo>> _selectableConfigProsPaged = new ObservableCollection<ObservableCollection<JalleMexOptionsInfo>>();
        public ObservableCollection<ObservableCollection<JalleMexOptionsInfo>> SelectableConfigProsPaged
        {
            get { return _selectableConfigProsPaged; }
            private set { _selectableConfigProsPaged = value; }
        }

        /// <summary>
        /// This field has no initializer, so SelectableConfigProViewModelAll stays null until it is
        /// assigned inside this class.
        /// </summary>
        private ObservableCollection<JalleMexOptionsInfo> _selectableConfigProViewModelAll;

        public ObservableCollection<JalleMexOptionsInfo> SelectableConfigProViewModelAll
        {
            get { return _selectableConfigProViewModelAll; }
            private set { _selectableConfigProViewModelAll = value; }
        }


        public string ProjectDir { get; set; }
        public string Release { get; set; }
        private bool _release;
        public bool bRelease
        {
            get { return _release; }
            // The field is assigned before _releasechanged runs, so the handler sees the new
            // value; the handler runs on every set, even when the value is unchanged.
            set { _release = value; _releasechanged(); }
        }
        private bool _system = false;
        public bool bSystem
        {
            get { return _system; }
            // The field is assigned before _systemchanged runs, so the handler reads the new
            // value. bSystem starts as false until a caller sets it.
            set { _system = value; _systemchanged(); }
        }

        /// <summary>
        /// Like the full list, the filtered list starts as null and is only assigned inside this
        /// class, because its setter is private.
        /// </summary>
        private ObservableCollection<JalleMexOptionsInfo> _selectableConfigProViewModelAllFiltered;
        public ObservableCollection<JalleMexOptionsInfo> SelectableConfigProViewModelAllFiltered
        {
            get { return _selectableConfigProViewModelAllFiltered; }
            private set { _selectableConfigProViewModelAllFiltered = value; }
        }


        public string UserUiChangeDate { get; set; }
        public string UserUiDestination { get; set; }
        public string UserUiLength { get; set; }

        public string BOMSupplierName { get; set; }
        public string Supplier { get; set; }
        public string QualityLevel { get; set; }
        public string Status { get; set; }
        public string Manufacturer { get; set; }
        public string MfgPartNo { get; set; }

        /// <summary>
        /// The add-on, start key and TkInfoModel members start with empty instances, so readers
        /// never see null before the first load.
        /// </summary>
        private ObservableCollection<GTAddOnViewModel> _tkAltPathNames = new ObservableCollection<GTAddOnViewModel>();

        public ObservableCollection<GTAddOnViewModel> TkAltPathNames
        {
            get { return _tkAltPathNames; }
            private set { _tkAltPathNames = value; }
        }
        private ObservableCollection<GTAddOnViewModel> _tkAppDataNames = new ObservableCollection<GTAddOnViewModel>();

        public ObservableCollection<GTAddOnViewModel> TkAppDataNames
        {
            get { return _tkAppDataNames; }
            private set { _tkAppDataNames = value; }
        }

        private JalleMexOptionsInfo _tkInfoModel = new JalleMexOptionsInfo();
        public JalleMexOptionsInfo TkInfoModel
        {
            get { return _tkInfoModel; }
            set { _tkInfoModel = value; }
        }

        private ObservableCollection<GTPsfKeyUsageDto> _startKeyList = new ObservableCollection<GTPsfKeyUsageDto>();

        public ObservableCollection<GTPsfKeyUsageDto> StartKeyList
        {
            get { return _startKeyList; }
            private set { _startKeyList = value; }
        }

        public string Startkey { get; set; }
        public string Shipcode { get; set; }
        /// <summary>
        /// ShipcodeRange has no initializer and stays null until a caller sets it.
        /// </summary>
        public List<string> ShipcodeRange { get; set; }
        public GTYesNo GTCsupActive { get; set; }

        /// <summary>
        /// Dispose has no body and releases nothing. It exists to satisfy IDisposable.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
