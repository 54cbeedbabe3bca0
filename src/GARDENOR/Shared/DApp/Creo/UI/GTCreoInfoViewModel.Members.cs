using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using GARDENOR.Core.DApp.Creo;
using GARDENOR.Shared.DApp.Generic.ViewModel;
using GARDENOR.Shared.DApp.ViewModel;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.ViewModel;
using Shared.Enums.ELROTRA;

namespace GARDENOR.Shared.DApp.Creo.UI
{
    /// <summary>
    /// The members that the other pieces of GTCreoInfoViewModel use but do not declare: the
    /// SetStoredText1-5 setters of the public text properties, the private properties that the
    /// Get/Set accessors of GTCreoInfoViewModel.FieldAccessors.cs reach, and the change hooks of
    /// bRelease and bSystem. Each private property wraps one field of GTCreoInfoViewModel.cs, in
    /// the order the fields are declared there, and passes the value through like the properties of
    /// that piece.
    /// </summary>
    public partial class GTCreoInfoViewModel
    {
        #region -> Stored text setters

        /// <summary>
        /// Setter of CompleteStartkey; stores through Title (pendingStartKey).
        /// </summary>
        private void SetStoredText1(string? value) => Title = value;

        /// <summary>
        /// Setter of CurrentStartKey; stores through Description (creoDataDirText).
        /// </summary>
        private void SetStoredText2(string? value) => Description = value;

        /// <summary>
        /// Setter of DataDir; stores through Subtitle (creoAltPathText).
        /// </summary>
        private void SetStoredText3(string? value) => Subtitle = value;

        /// <summary>
        /// Setter of Dir; stores through Path (creoDirText).
        /// </summary>
        private void SetStoredText4(string? value) => Path = value;

        /// <summary>
        /// Setter of AltPath; stores through Status (creoInfoText).
        /// </summary>
        private void SetStoredText5(string? value) => Status = value;

        #endregion -> Stored text setters

        #region -> Property(ies)

        /// <summary>
        /// Enabled is backed by enabled; LangIsSelectable forwards to it.
        /// </summary>
        GTYesNo Enabled
        {
            get => enabled;
            set => enabled = value;
        }

        /// <summary>
        /// IsActive is backed by isActive; LicCalc forwards to it.
        /// </summary>
        bool IsActive
        {
            get => isActive;
            set => isActive = value;
        }

        GTLicenseContextViewModel LicenseContext
        {
            get => licenseContext;
            set => licenseContext = value;
        }

        /// <summary>
        /// ProjectName is backed by licServersText (set by LicServers through SetCaption).
        /// </summary>
        string? ProjectName
        {
            get => licServersText;
            set => licServersText = value;
        }

        /// <summary>
        /// ProjectPath is backed by nameText (set by Name through SetFooter).
        /// </summary>
        string? ProjectPath
        {
            get => nameText;
            set => nameText = value;
        }

        /// <summary>
        /// OutputFolder reads origLangText, which OrigLang also exposes read-only.
        /// </summary>
        string? OutputFolder
        {
            get => origLangText;
            set => origLangText = value;
        }

        /// <summary>
        /// TemplateName is backed by origProeStartKeyText (set by OrigProeStartKey through SetLabel).
        /// </summary>
        string? TemplateName
        {
            get => origProeStartKeyText;
            set => origProeStartKeyText = value;
        }

        /// <summary>
        /// PrimaryConfig2 is backed by primaryConfig (set by PrivateCproViewModel through
        /// SetExportConfig).
        /// </summary>
        GTGenericConfigViewModel PrimaryConfig2
        {
            get => primaryConfig;
            set => primaryConfig = value;
        }

        WeakReference<GTCreoProject> ProjectReference
        {
            get => projectReference;
            set => projectReference = value;
        }

        GTGenericConfigViewModel SecondaryConfig2
        {
            get => globalCproConfig;
            set => globalCproConfig = value;
        }

        GTGenericConfigViewModel TertiaryConfig
        {
            get => globalCsupConfig;
            set => globalCsupConfig = value;
        }

        GTGenericConfigViewModel ExportConfig
        {
            get => exportConfig;
            set => exportConfig = value;
        }

        GTGenericConfigViewModel ImportConfig
        {
            get => altCproConfig;
            set => altCproConfig = value;
        }

        string? Comment
        {
            get => comment;
            set => comment = value;
        }

        string? Description2
        {
            get => creoStartKeyText;
            set => creoStartKeyText = value;
        }

        GTGenericConfigViewModel PrintConfig
        {
            get => altCsupConfig;
            set => altCsupConfig = value;
        }

        GTGenericConfigViewModel ColorConfig
        {
            get => colorConfig;
            set => colorConfig = value;
        }

        ObservableCollection<ObservableCollection<JalleMexOptionsInfo>>? OptionGroups
        {
            get => optionGroups;
            set => optionGroups = value;
        }

        ObservableCollection<JalleMexOptionsInfo>? SelectedOptions
        {
            get => primaryOptions;
            set => primaryOptions = value;
        }

        ObservableCollection<JalleMexOptionsInfo>? AvailableOptions
        {
            get => availableOptions;
            set => availableOptions = value;
        }

        string? Version
        {
            get => dataDirText;
            set => dataDirText = value;
        }

        List<string>? Messages
        {
            get => borrowedFeatures;
            set => borrowedFeatures = value;
        }

        string? Notes
        {
            get => dirText;
            set => dirText = value;
        }

        ObservableCollection<GTPsfKeyUsageDto>? KeyUsages
        {
            get => keyUsages;
            set => keyUsages = value;
        }

        ObservableCollection<GTAddOnViewModel>? PrimaryAddOns
        {
            get => addOnViewModels;
            set => addOnViewModels = value;
        }

        ObservableCollection<GTAddOnViewModel>? SecondaryAddOns
        {
            get => licensedAddOns;
            set => licensedAddOns = value;
        }

        JalleMexOptionsInfo? ProjectOptions
        {
            get => projectOptions;
            set => projectOptions = value;
        }

        ObservableCollection<GTAddOnViewModel>? ToolAddOns
        {
            get => pendingAddOns;
            set => pendingAddOns = value;
        }

        ObservableCollection<GTAddOnViewModel>? ExtraAddOns
        {
            get => extraAddOns;
            set => extraAddOns = value;
        }

        GTObservableConcurrentDictionary<string, GTGenericConfigViewModel>? CreoConfigs
        {
            get => cproConfigMap;
            set => cproConfigMap = value;
        }

        GTObservableConcurrentDictionary<string, GTGenericConfigViewModel>? ViewConfigs
        {
            get => csupConfigMap;
            set => csupConfigMap = value;
        }

        GTObservableConcurrentDictionary<string, GTGenericConfigViewModel>? ProjectConfigs
        {
            get => privateCproConfigMap;
            set => privateCproConfigMap = value;
        }

        GTObservableConcurrentDictionary<string, GTGenericConfigViewModel>? GenericConfigs
        {
            get => genericConfigs;
            set => genericConfigs = value;
        }

        GTGenericConfigViewModel? DefaultConfig
        {
            get => defaultConfig;
            set => defaultConfig = value;
        }

        GTGenericConfigViewModel? ActiveConfig
        {
            get => activeConfig;
            set => activeConfig = value;
        }

        string? InfoTitle
        {
            get => infoTitle;
            set => infoTitle = value;
        }

        string? InfoSubtitle
        {
            get => infoSubtitle;
            set => infoSubtitle = value;
        }

        string? InfoPath
        {
            get => infoPath;
            set => infoPath = value;
        }

        string? InfoVersion
        {
            get => infoVersion;
            set => infoVersion = value;
        }

        string? InfoOwner
        {
            get => infoOwner;
            set => infoOwner = value;
        }

        string? InfoStatus
        {
            get => infoStatus;
            set => infoStatus = value;
        }

        string? InfoNote
        {
            get => infoNote;
            set => infoNote = value;
        }

        #endregion -> Property(ies)

        #region -> Change hooks

        /// <summary>
        /// Runs after bRelease has stored its value and does nothing more; the change notification
        /// comes from the class-level notification, as for every other property.
        /// </summary>
        private void _releasechanged()
        {
        }

        /// <summary>
        /// Runs after bSystem has stored its value; does nothing, like _releasechanged.
        /// </summary>
        private void _systemchanged()
        {
        }

        #endregion -> Change hooks
    }
}
