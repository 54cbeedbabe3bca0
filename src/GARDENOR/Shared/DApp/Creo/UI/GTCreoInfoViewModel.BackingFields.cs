/*
 * Holds the state for a partial view model: config sub-view-models, option lists, supplier text
 * fields and two flags. Assigning bRelease or bSystem stores the value and then calls a change
 * handler, while the other members are plain storage.
 */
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
    public partial class GTCreoInfoViewModel : GTGenericInfoViewModel, IDisposable
    {
        /// <summary>
        /// Adds nothing beyond the base constructor; the field initializers below run before it.
        /// </summary>
        public GTCreoInfoViewModel()
            : base()
        {


        }

        private GTGenericConfigViewModel _searchModeCsupViewModel;

        private GTGenericConfigViewModel _projectCsupViewModel;


        private GTGenericConfigViewModel _searchModeCproViewModel;

        /// <summary>
        /// Nested list in which each inner collection is one group of options; it starts empty,
        /// unlike the two option lists below.
        /// </summary>
        private ObservableCollection<ObservableCollection<JalleMexOptionsInfo>> _selectableConfigProsPaged = new ObservableCollection<ObservableCollection<JalleMexOptionsInfo>>();

        /// <summary>
        /// Null until assigned elsewhere, so readers must handle null.
        /// </summary>
        private ObservableCollection<JalleMexOptionsInfo> _selectableConfigProViewModelAll;



        private bool _release;
        public bool bRelease
        {
            get { return _release; }
            // The handler runs on every assignment, even when the value is unchanged.
            set { _release = value; _releasechanged(); }
        }
        private bool _system = false;
        public bool bSystem
        {
            get { return _system; }
            set { _system = value; _systemchanged(); }
        }

        /// <summary>
        /// Also null until assigned.
        /// </summary>
        private ObservableCollection<JalleMexOptionsInfo> _selectableConfigProViewModelAllFiltered;



        public string BOMSupplierName { get; set; }
        public string Supplier { get; set; }
        public string QualityLevel { get; set; }
        public string Manufacturer { get; set; }
        public string MfgPartNo { get; set; }

        private ObservableCollection<GTAddOnViewModel> _tkAltPathNames = new ObservableCollection<GTAddOnViewModel>();

        private ObservableCollection<GTAddOnViewModel> _tkAppDataNames = new ObservableCollection<GTAddOnViewModel>();


        private JalleMexOptionsInfo _tkInfoModel = new JalleMexOptionsInfo();

        private ObservableCollection<GTPsfKeyUsageDto> _startKeyList = new ObservableCollection<GTPsfKeyUsageDto>();


        public GTYesNo GTCsupActive { get; set; }

    }
}
