/*
 * Holds display data for an Inventor installation. Setting InvAppOptions or InvCustomization to a
 * file path fills the matching destination, size and change-date strings for that file and for its
 * ".old" sibling, and blanks any of them that cannot be read. HasErrors and HasWarnings both call
 * CalcShowErrorFlag after storing their value. HasShowErrorFlag is carried by the inherited
 * IsActive, and ErrorMsg falls back to the warning text.
 */
using App_Inventor.DApp.Inventor.Enums;
using GARDENOR.Core.DApp.Inventor;
using GARDENOR.Shared.DApp.Generic.ViewModel;
using GARDENOR.Shared.DApp.ViewModel;
using GARDENOR.Sync;
using GARDENOR.ViewModel;
using PostSharp.Patterns.Model;
using PostSharp.Reflection;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using Shared.Util;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.IO;

namespace GARDENOR.Shared.DApp.Inventor.UI
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public partial class GTInventorInfoViewModel : GTGenericInfoViewModel
    {
        #region - Konstanten - Variablen /Konstruktoren -

        // Message ...
        private string _errorMsg;

        private bool _hasErrors;
        private bool _hasWarnings;
        private string _invAppOptions;
        private string _invCustomization;

        private GTInventorLang _lang;
        private int _selectedIndex;
        private string _warningMsg;

        #endregion - Konstanten - Variablen /Konstruktoren -

        #region - Properties mit PostSharp -

        /// <summary>
        /// Has no field of its own; every read and write goes straight through to
        /// CanSelectModeStore.
        /// </summary>
        public GTYesNo CanSelectMode
        {
            get => CanSelectModeStore;
            set => CanSelectModeStore = value;
        }

        /// <summary>
        /// The new modifier hides the base DataDir, so code that reaches this object through a
        /// GTGenericInfoViewModel reference sees the base member, not this one.
        /// </summary>
        public new string DataDir { get; set; }

        public string ErrorMsg
        {
            // Returns the warning whenever the error text is empty, e.g. error "" and warning "W"
            // yields "W". The setter changes only the error field, so clearing it brings back any
            // stored warning.
            get => _errorMsg.IsEmpty() ? _warningMsg : _errorMsg;
            set => SetProperty(ref _errorMsg, value);
        }

        public ObservableCollection<GTAddOnViewModel> GlobalAddInsDependent { get; private set; }

        public ObservableCollection<GTAddOnViewModel> GlobalAddInsIndependent { get; private set; }

        public GTGenericConfigViewModel GlobalUiXmlViewModel { get; private set; }

        public GTGenericConfigViewModel GlobalXmlViewModel { get; private set; }

        public ObservableCollection<GTAddOnViewModel> GardenorAddIns { get; private set; }

        public bool HasErrors
        {
            get => _hasErrors;
            set
            {
                // The value is stored before CalcShowErrorFlag runs, so the flag is computed from
                // the new state.
                SetProperty(ref _hasErrors, value);
                CalcShowErrorFlag();
            }
        }

        public bool HasShowErrorFlag
        {
            // Has no backing field; reading or writing it reads or writes the inherited IsActive.
            get => IsActive;
            set => IsActive = value;
        }

        public bool HasWarnings
        {
            get => _hasWarnings;
            set
            {
                SetProperty(ref _hasWarnings, value);
                CalcShowErrorFlag();
            }
        }

        public string InstallDir { get; set; }

        public ObservableCollection<GTInventorLang> InstalledLang { get; set; }

        public string InvAppOptions
        {
            get => _invAppOptions;
            set
            {
                // The path is stored first because the three steps below all read _invAppOptions,
                // not value.
                SetProperty(ref _invAppOptions, value);

                // Each derived group sits in its own try block, so a failing step blanks only its
                // own strings and the later steps still run.
                try
                {
                    // A null parent directory, such as for a root path, is turned into an empty
                    // string.
                    InvAppOptionsDestination = GTPathUtil.GetParentDirectory(_invAppOptions) ?? string.Empty;
                }
                catch
                {
                    InvAppOptionsDestination = string.Empty;
                }

                try
                {
                    // A null path throws in the FileInfo constructor. For a missing file, Length
                    // throws FileNotFoundException. Either way the catch below blanks both size
                    // and date.
                    FileInfo fileInfo = new(_invAppOptions);
                    InvAppOptionsLength = fileInfo.Length.GetSizeWithUnit();
                    // ToString without arguments formats the timestamp in the current culture.
                    InvAppOptionsChangeDate = fileInfo.LastWriteTime.ToString();
                }
                catch
                {
                    InvAppOptionsLength = string.Empty;
                    InvAppOptionsChangeDate = string.Empty;
                }

                try
                {
                    // The backup is the same path with ".old" appended, e.g. "C:\cfg\opts.xml"
                    // becomes "C:\cfg\opts.xml.old". A missing backup only blanks the two Old
                    // strings.
                    FileInfo fileInfo = new(_invAppOptions + ".old");
                    InvAppOptionsOldLength = fileInfo.Length.GetSizeWithUnit();
                    InvAppOptionsOldChangeDate = fileInfo.LastWriteTime.ToString();
                }
                catch
                {
                    InvAppOptionsOldLength = string.Empty;
                    InvAppOptionsOldChangeDate = string.Empty;
                }
            }
        }

        public string InvAppOptionsChangeDate { get; set; }

        public string InvAppOptionsDestination { get; set; }

        public string InvAppOptionsLength { get; set; }

        public string InvAppOptionsOldChangeDate { get; set; }

        public string InvAppOptionsOldLength { get; set; }

        public string InvCustomChangeDate { get; set; }

        public string InvCustomDestination { get; set; }

        public string InvCustomization
        {
            get => _invCustomization;
            set
            {
                // Follows the same three independent steps as InvAppOptions, but reads
                // _invCustomization and writes the InvCustom strings.
                SetProperty(ref _invCustomization, value);

                try
                {
                    InvCustomDestination = GTPathUtil.GetParentDirectory(_invCustomization) ?? string.Empty;
                }
                catch
                {
                    InvCustomDestination = string.Empty;
                }

                try
                {
                    FileInfo fileInfo = new(_invCustomization);
                    InvCustomLength = fileInfo.Length.GetSizeWithUnit();
                    InvCustomChangeDate = fileInfo.LastWriteTime.ToString();
                }
                catch
                {
                    InvCustomLength = string.Empty;
                    InvCustomChangeDate = string.Empty;
                }

                try
                {
                    // The customization backup is also found by appending ".old" to the full path.
                    FileInfo fileInfo = new(_invCustomization + ".old");
                    InvCustomOldLength = fileInfo.Length.GetSizeWithUnit();
                    InvCustomOldChangeDate = fileInfo.LastWriteTime.ToString();
                }
                catch
                {
                    InvCustomOldLength = string.Empty;
                    InvCustomOldChangeDate = string.Empty;
                }
            }
        }

        public string InvCustomLength { get; set; }

        public string InvCustomOldChangeDate { get; set; }

        public string InvCustomOldLength { get; set; }

        #endregion - Properties mit PostSharp -
    }
}
