/*
 * Holds the display state for one SolidWorks project. Setting DefaultConfig fills in the file's
 * folder, size and change date. Setting Lang saves a "swLang" user customization when the choice
 * differs from OrigLang. The HasErrors and HasWarnings setters both call CalcShowErrorFlag after
 * storing their value. The project is held only through a weak reference, so every later use must
 * check that it is still alive.
 */
using System;
using PostSharp.Patterns.Model;
using System.IO;
using GARDENOR.ViewModel;
using Shared.Util;
using App_SolidWorks.DApp.SolidWorks.Enums;
using System.Collections.ObjectModel;
using PostSharp.Patterns.Threading;

using GARDENOR.Shared.DApp.ViewModel;
using Shared.Enums;
using Shared.Enums.ELROTRA;
using GARDENOR.Shared.DApp.Generic.ViewModel;
using GARDENOR.DApp.SolidWorks.UI.ViewModel;

using Shared;
using Shared.Extensions;

using GARDENOR.Core.DApp;
using GARDENOR.Core.DApp.SolidWorks;
using System.Collections.Concurrent;

namespace GARDENOR.Shared.DApp.SolidWorks.UI
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public partial class GTSolidWorksInfoViewModel : GTGenericInfoViewModel, IDisposable
    {
        #region addin info property
        private string _errorMsg;
        private string _warningMsg;
        private int _selectedIndex;

        /// <summary>
        /// The info view model of one SolidWorks project. The project is held weakly; origLang is the
        /// language the project was loaded with (Lang stores a customization only when it differs);
        /// addOnNames is the add-in list shared with the app's view model handler.
        /// </summary>
        public GTSolidWorksInfoViewModel(GTSolidWorksProject prj, string origLang, ObservableCollection<GTAddOnViewModel> addOnNames)
        {
            Prj = new WeakReference<GTSolidWorksProject>(prj);
            OrigLang = origLang;
            AddInNames = addOnNames;
            SelectableConfigProViewModelAllFiltered = new ObservableCollection<JalleMexOptionsInfo>();
            // GetLangToShow may return null, which is swapped for an empty list, so InstalledLang
            // is never null after construction.
            InstalledLang = new ObservableCollection<GTSolidWorksLang>(prj.GetLangToShow() ?? new System.Collections.Generic.List<GTSolidWorksLang>());
            LicenseViewModel = new GTSolidWorksLicViewModel(prj);
        }

        public string ErrorMsg
        {
            get
            {
                // An error takes precedence over a warning. If _errorMsg is "Disk full", that is
                // shown. If _errorMsg is empty by IsEmpty, _warningMsg is returned instead, even
                // when that is null.
                return (_errorMsg.IsEmpty()) ? _warningMsg : _errorMsg;
            }
            set
            {
                this.SetProperty(ref _errorMsg, value);
            }
        }

        private bool _hasErrors = false;
        public bool HasErrors
        {
            get
            {
                return _hasErrors;
            }
            set
            {
                // The field is stored before CalcShowErrorFlag runs, so the recalculation sees the
                // new value.
                this.SetProperty(ref _hasErrors, value);
                CalcShowErrorFlag();
            }
        }

        private bool _hasWarnings = false;
        public bool HasWarnings
        {
            get
            {
                return _hasWarnings;
            }
            set
            {
                // Same order as HasErrors: store first, then recompute the flag.
                this.SetProperty(ref _hasWarnings, value);
                CalcShowErrorFlag();
            }
        }

        public bool HasShowErrorFlag { get; set; }

        private bool LangIsSelectableStore;
        /// <summary>
        /// Backed by the plain field LangIsSelectableStore, with no SetProperty call, unlike
        /// HasErrors and HasWarnings.
        /// </summary>
        public bool IsBorrowed
        {
            get
            {
                return LangIsSelectableStore;
            }
            set
            {
                LangIsSelectableStore = value;
            }
        }

        public JalleMexOptionsInfo AddInInfoModel { get; set; }
        public ObservableCollection<GTAddOnViewModel> AddInNames { get; private set; }

        public string DataDir { get; set; }
        public string InstallDir { get; set; }

        public string Name { get; set; }


        public string DefaultConfig
        {
            get
            {
                return _defaultConfig;
            }
            set
            {
                // _defaultConfig is updated first, so the derived values below are computed from
                // the new path.
                this.SetProperty(ref _defaultConfig, value, "DefaultConfig");

                // A null result or an exception from GetParentDirectory both leave
                // DefaultConfigDestination as an empty string.
                try { DefaultConfigDestination = GTPathUtil.GetParentDirectory(_defaultConfig) ?? string.Empty; }
                catch { DefaultConfigDestination = string.Empty; }

                try
                {
                    // FileInfo throws on a null or malformed path, and Length throws when the file
                    // does not exist. Either way, control goes to the catch, which clears the size
                    // and date together.
                    FileInfo fileInfo = new FileInfo(_defaultConfig);
                    // For an existing 2048-byte file, GetSizeWithUnit receives 2048 and returns
                    // its unit-formatted text.
                    DefaultConfigLength = GARDENOR.Sync.GTSyncFileUtil.GetSizeWithUnit(fileInfo.Length);
                    DefaultConfigChangeDate = fileInfo.LastWriteTime.ToString();
                }
                catch
                {
                    DefaultConfigLength = string.Empty;
                    DefaultConfigChangeDate = string.Empty;
                }
            }
        }

        public string DefaultConfigChangeDate { get; set; }
        public string DefaultConfigDestination { get; set; }
        public string DefaultConfigLength { get; set; }

        private string _defaultConfig;

        public ObservableCollection<GTSolidWorksLang> InstalledLang { get; set; }

        private GTSolidWorksLang _lang;
        public GTSolidWorksLang Lang
        {
            get
            {
                return _lang;
            }
            set
            {
                this.SetProperty(ref _lang, value);

                GTSolidWorksProject project;
                // The target may already have been collected. In that case project stays null and
                // no customization is written.
                Prj.TryGetTarget(out project);
                // The comparison is an exact ordinal string match. Choosing the original language
                // again adds nothing, and the setter never removes a customization that was added
                // earlier.
                if (project != null && string.Equals(value.GetStringAttribute(), OrigLang) == false)
                {
                    // The entry is keyed by project Id under "swLang".
                    GTGlobals.UserCustomization.AddUserCustomization(project.Id, "swLang", value.GetStringAttribute());
                }
            }
        }

        public GTYesNo LangIsSelectable { get; private set; }

        public bool LicCalc { get; set; }

        public GTSolidWorksLicViewModel LicenseViewModel { get; set; }

        public string LicServers { get; private set; }

        public string OrigLang { get; }

        public GTGenericConfigViewModel GlobalSldregViewModel { get; private set; }
        public GTGenericConfigViewModel PrivateSldregViewModel { get; private set; }

        public GTGenericConfigViewModel PdmSldregViewModel { get; private set; }
        /// <summary>
        /// A weak reference, so this view model does not keep the project alive. Read it with
        /// TryGetTarget and handle a null target.
        /// </summary>
        public WeakReference<GTSolidWorksProject> Prj { get; }
        public GTGenericConfigViewModel PrjPdmSldregViewModel { get; private set; }


        #endregion
    }
}
