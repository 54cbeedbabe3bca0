/*
 * Gives the Creo info view model private read and write paths to its state in two layers. Private
 * properties each forward straight to one backing field, and Get/Set method pairs each forward to
 * one property or member. A call such as SetTags goes from SetTags to the Tags setter to
 * creoSupportedFeatures, and the properties in this file add no validation, copying or change
 * notification along the way. A name and the member it reaches often differ, so follow the target
 * on each line to know which state is touched. No call order is required.
 */
using Api.Enums.ELROTRA;
using GARDENOR.Core.DApp.Creo;
using GARDENOR.Shared.DApp.Generic.ViewModel;
using GARDENOR.ViewModel;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace GARDENOR.Shared.DApp.Creo.UI
{
    public partial class GTCreoInfoViewModel : GTGenericInfoViewModel, IDisposable
    {
        #region -> Property(ies)

        /// <summary>
        /// Title reads and writes pendingStartKey, so a write through Title is seen at once by any
        /// other code using that field.
        /// </summary>
        string Title
        {
            get => pendingStartKey;
            set => pendingStartKey = value;
        }

        /// <summary>
        /// The global:: prefix makes Shared.Enums resolve from the root namespace; without it,
        /// inside this namespace, Shared would first bind to GARDENOR.Shared. The value is stored
        /// as given, with no enum range check.
        /// </summary>
        global::Shared.Enums.ELROTRA.GTYesNo YesNoOption
        {
            get => creoYesNoSetting;
            set => creoYesNoSetting = value;
        }

        /// <summary>
        /// Description, Subtitle, Path and Status each forward to a differently named text field:
        /// creoDataDirText, creoAltPathText, creoDirText and creoInfoText. Null is accepted and
        /// stored unchanged.
        /// </summary>
        string Description
        {
            get => creoDataDirText;
            set => creoDataDirText = value;
        }

        string Subtitle
        {
            get => creoAltPathText;
            set => creoAltPathText = value;
        }

        string Path
        {
            get => creoDirText;
            set => creoDirText = value;
        }

        string Status
        {
            get => creoInfoText;
            set => creoInfoText = value;
        }

        /// <summary>
        /// IsSelected is backed by creoFlagEnabled.
        /// </summary>
        bool IsSelected
        {
            get => creoFlagEnabled;
            set => creoFlagEnabled = value;
        }

        /// <summary>
        /// Returns the list instance itself, so adding to the returned list changes
        /// creoSupportedFeatures in place. Assigning a new list leaves earlier holders with the old
        /// one.
        /// </summary>
        List<String> Tags
        {
            get => creoSupportedFeatures;
            set => creoSupportedFeatures = value;
        }

        /// <summary>
        /// PrimaryConfig is backed by cproConfigViewModel and SecondaryConfig by
        /// csupConfigViewModel. Both hand out the shared instance rather than a copy.
        /// </summary>
        GARDENOR.Shared.DApp.ViewModel.GTGenericConfigViewModel PrimaryConfig
        {
            get => cproConfigViewModel;
            set => cproConfigViewModel = value;
        }

        GARDENOR.Shared.DApp.ViewModel.GTGenericConfigViewModel SecondaryConfig
        {
            get => csupConfigViewModel;
            set => csupConfigViewModel = value;
        }

        /// <summary>
        /// IsBusy stores its flag in creoLangFlag, so the two always read the same value.
        /// </summary>
        bool IsBusy
        {
            get => creoLangFlag;
            set => creoLangFlag = value;
        }

        string Code
        {
            get => code;
            set => code = value;
        }

        /// <summary>
        /// Replacing the collection swaps the instance; code still holding the previous
        /// ObservableCollection keeps seeing the old items.
        /// </summary>
        ObservableCollection<GTCreoLangId> LanguageIds
        {
            get => installedLangList;
            set => installedLangList = value;
        }

        #endregion -> Property(ies)

        #region -> Accessors

        /// <summary>
        /// Each pair below is an expression-bodied forward with no logic of its own. Changing what
        /// a pair reaches means editing only its target member.
        /// </summary>
        private List<String> GetTags() => Tags;

        private void SetTags(List<String> value) => Tags = value;

        private GARDENOR.Shared.DApp.ViewModel.GTGenericConfigViewModel GetPrimaryConfig() => PrimaryConfig;

        private void SetPrimaryConfig(GARDENOR.Shared.DApp.ViewModel.GTGenericConfigViewModel value) => PrimaryConfig = value;

        private GARDENOR.Shared.DApp.ViewModel.GTGenericConfigViewModel GetSecondaryConfig() => SecondaryConfig;

        private void SetSecondaryConfig(GARDENOR.Shared.DApp.ViewModel.GTGenericConfigViewModel value) => SecondaryConfig = value;

        private string GetCode() => Code;

        private void SetCode(string value) => Code = value;

        private ObservableCollection<GTCreoLangId> GetLanguageIds() => LanguageIds;

        private void SetLanguageIds(ObservableCollection<GTCreoLangId> value) => LanguageIds = value;

        /// <summary>
        /// Forwards the license context view model without a null check, so a null set here is
        /// returned as null.
        /// </summary>
        private GTLicenseContextViewModel GetLicenseContext() => LicenseContext;

        private void SetLicenseContext(GTLicenseContextViewModel value) => LicenseContext = value;

        /// <summary>
        /// GetCaption/SetCaption reach ProjectName, and GetFooter/SetFooter reach ProjectPath.
        /// </summary>
        private string GetCaption() => ProjectName;

        private void SetCaption(string value) => ProjectName = value;

        private string GetFooter() => ProjectPath;

        private void SetFooter(string value) => ProjectPath = value;

        /// <summary>
        /// Has no matching setter in this group, so OutputFolder can only be read through these
        /// accessors.
        /// </summary>
        private string GetHeader() => OutputFolder;

        private string GetLabel() => TemplateName;

        private void SetLabel(string value) => TemplateName = value;

        /// <summary>
        /// Reaches PrimaryConfig2, while GetColorConfig reaches ExportConfig. A search by method
        /// name therefore leads to a different member than the name suggests.
        /// </summary>
        private GARDENOR.Shared.DApp.ViewModel.GTGenericConfigViewModel GetExportConfig() => PrimaryConfig2;

        private void SetExportConfig(GARDENOR.Shared.DApp.ViewModel.GTGenericConfigViewModel value) => PrimaryConfig2 = value;

        /// <summary>
        /// Returns the WeakReference wrapper rather than the project. Callers must use
        /// TryGetTarget, which yields false once the GTCreoProject has been collected, and this
        /// group offers no setter to replace the wrapper.
        /// </summary>
        private WeakReference<GTCreoProject> GetProjectReference() => ProjectReference;

        /// <summary>
        /// GetViewConfig reaches SecondaryConfig2 and GetPrintConfig reaches TertiaryConfig.
        /// </summary>
        private GARDENOR.Shared.DApp.ViewModel.GTGenericConfigViewModel GetViewConfig() => SecondaryConfig2;

        private void SetViewConfig(GARDENOR.Shared.DApp.ViewModel.GTGenericConfigViewModel value) => SecondaryConfig2 = value;

        private GARDENOR.Shared.DApp.ViewModel.GTGenericConfigViewModel GetPrintConfig() => TertiaryConfig;

        private void SetPrintConfig(GARDENOR.Shared.DApp.ViewModel.GTGenericConfigViewModel value) => TertiaryConfig = value;

        private GARDENOR.Shared.DApp.ViewModel.GTGenericConfigViewModel GetColorConfig() => ExportConfig;

        private void SetColorConfig(GARDENOR.Shared.DApp.ViewModel.GTGenericConfigViewModel value) => ExportConfig = value;

        /// <summary>
        /// GetUnitConfig/SetUnitConfig reach ImportConfig.
        /// </summary>
        private GARDENOR.Shared.DApp.ViewModel.GTGenericConfigViewModel GetUnitConfig() => ImportConfig;

        private void SetUnitConfig(GARDENOR.Shared.DApp.ViewModel.GTGenericConfigViewModel value) => ImportConfig = value;

        /// <summary>
        /// GetSuffix reaches Comment and GetPrefix reaches Description2.
        /// </summary>
        private string GetSuffix() => Comment;

        private void SetSuffix(string value) => Comment = value;

        private string GetPrefix() => Description2;

        private void SetPrefix(string value) => Description2 = value;

        /// <summary>
        /// GetFontConfig reaches PrintConfig and GetLayerConfig reaches ColorConfig, so these names
        /// shift by one relative to the members they touch.
        /// </summary>
        private GARDENOR.Shared.DApp.ViewModel.GTGenericConfigViewModel GetFontConfig() => PrintConfig;

        private void SetFontConfig(GARDENOR.Shared.DApp.ViewModel.GTGenericConfigViewModel value) => PrintConfig = value;

        private GARDENOR.Shared.DApp.ViewModel.GTGenericConfigViewModel GetLayerConfig() => ColorConfig;

        private void SetLayerConfig(GARDENOR.Shared.DApp.ViewModel.GTGenericConfigViewModel value) => ColorConfig = value;

        /// <summary>
        /// The nested collection is handed out whole, so changes to an inner collection affect
        /// every holder of the outer one.
        /// </summary>
        private ObservableCollection<ObservableCollection<GARDENOR.Shared.DApp.ViewModel.JalleMexOptionsInfo>> GetOptionGroups() => OptionGroups;

        private void SetOptionGroups(ObservableCollection<ObservableCollection<GARDENOR.Shared.DApp.ViewModel.JalleMexOptionsInfo>> value) => OptionGroups = value;

        /// <summary>
        /// GetOptions reads SelectedOptions and GetDefaultOptions reads AvailableOptions.
        /// </summary>
        private ObservableCollection<GARDENOR.Shared.DApp.ViewModel.JalleMexOptionsInfo> GetOptions() => SelectedOptions;

        private void SetOptions(ObservableCollection<GARDENOR.Shared.DApp.ViewModel.JalleMexOptionsInfo> value) => SelectedOptions = value;

        private ObservableCollection<GARDENOR.Shared.DApp.ViewModel.JalleMexOptionsInfo> GetDefaultOptions() => AvailableOptions;

        private void SetDefaultOptions(ObservableCollection<GARDENOR.Shared.DApp.ViewModel.JalleMexOptionsInfo> value) => AvailableOptions = value;

        /// <summary>
        /// GetNote reaches Version, GetNotes reaches the Messages list, and GetHint reaches Notes.
        /// The singular and plural names do not map to members with matching names.
        /// </summary>
        private string GetNote() => Version;

        private void SetNote(string value) => Version = value;

        private List<String> GetNotes() => Messages;

        private void SetNotes(List<String> value) => Messages = value;

        private string GetHint() => Notes;

        private void SetHint(string value) => Notes = value;

        /// <summary>
        /// Forwards the key usage DTO collection as the same instance, with no copy.
        /// </summary>
        private ObservableCollection<GARDENOR.Shared.DB.DTO.GTPsfKeyUsageDto> GetKeyUsages() => KeyUsages;

        private void SetKeyUsages(ObservableCollection<GARDENOR.Shared.DB.DTO.GTPsfKeyUsageDto> value) => KeyUsages = value;

        /// <summary>
        /// Four add-on pairs reach PrimaryAddOns, SecondaryAddOns, ToolAddOns and ExtraAddOns.
        /// GetExtraAddOns reaches SecondaryAddOns, while GetUserAddOns reaches ExtraAddOns.
        /// </summary>
        private ObservableCollection<GARDENOR.ViewModel.GTAddOnViewModel> GetAddOns() => PrimaryAddOns;

        private void SetAddOns(ObservableCollection<GARDENOR.ViewModel.GTAddOnViewModel> value) => PrimaryAddOns = value;

        private ObservableCollection<GARDENOR.ViewModel.GTAddOnViewModel> GetExtraAddOns() => SecondaryAddOns;

        private void SetExtraAddOns(ObservableCollection<GARDENOR.ViewModel.GTAddOnViewModel> value) => SecondaryAddOns = value;

        /// <summary>
        /// Reaches ProjectOptions, a single JalleMexOptionsInfo. It is distinct from the
        /// SelectedOptions collection that GetOptions reads.
        /// </summary>
        private GARDENOR.Shared.DApp.ViewModel.JalleMexOptionsInfo GetSelectedOption() => ProjectOptions;

        private void SetSelectedOption(GARDENOR.Shared.DApp.ViewModel.JalleMexOptionsInfo value) => ProjectOptions = value;

        private ObservableCollection<GARDENOR.ViewModel.GTAddOnViewModel> GetPluginAddOns() => ToolAddOns;

        private void SetPluginAddOns(ObservableCollection<GARDENOR.ViewModel.GTAddOnViewModel> value) => ToolAddOns = value;

        private ObservableCollection<GARDENOR.ViewModel.GTAddOnViewModel> GetUserAddOns() => ExtraAddOns;

        private void SetUserAddOns(ObservableCollection<GARDENOR.ViewModel.GTAddOnViewModel> value) => ExtraAddOns = value;

        /// <summary>
        /// The four dictionary pairs hand out or replace a whole GTObservableConcurrentDictionary:
        /// CreoConfigs, ViewConfigs, ProjectConfigs and GenericConfigs. A Set swaps the instance,
        /// so entries another holder adds to the old dictionary are not carried over.
        /// </summary>
        private GTObservableConcurrentDictionary<String, GARDENOR.Shared.DApp.ViewModel.GTGenericConfigViewModel> GetConfigMap() => CreoConfigs;

        private void SetConfigMap(GTObservableConcurrentDictionary<String, GARDENOR.Shared.DApp.ViewModel.GTGenericConfigViewModel> value) => CreoConfigs = value;

        private GTObservableConcurrentDictionary<String, GARDENOR.Shared.DApp.ViewModel.GTGenericConfigViewModel> GetConfigCache() => ViewConfigs;

        private void SetConfigCache(GTObservableConcurrentDictionary<String, GARDENOR.Shared.DApp.ViewModel.GTGenericConfigViewModel> value) => ViewConfigs = value;

        private GTObservableConcurrentDictionary<String, GARDENOR.Shared.DApp.ViewModel.GTGenericConfigViewModel> GetConfigIndex() => ProjectConfigs;

        private void SetConfigIndex(GTObservableConcurrentDictionary<String, GARDENOR.Shared.DApp.ViewModel.GTGenericConfigViewModel> value) => ProjectConfigs = value;

        private GTObservableConcurrentDictionary<String, GARDENOR.Shared.DApp.ViewModel.GTGenericConfigViewModel> GetConfigLookup() => GenericConfigs;

        private void SetConfigLookup(GTObservableConcurrentDictionary<String, GARDENOR.Shared.DApp.ViewModel.GTGenericConfigViewModel> value) => GenericConfigs = value;

        /// <summary>
        /// GetMaterialConfig reaches DefaultConfig and GetTemplateConfig reaches ActiveConfig.
        /// </summary>
        private GARDENOR.Shared.DApp.ViewModel.GTGenericConfigViewModel GetMaterialConfig() => DefaultConfig;

        private void SetMaterialConfig(GARDENOR.Shared.DApp.ViewModel.GTGenericConfigViewModel value) => DefaultConfig = value;

        private GARDENOR.Shared.DApp.ViewModel.GTGenericConfigViewModel GetTemplateConfig() => ActiveConfig;

        private void SetTemplateConfig(GARDENOR.Shared.DApp.ViewModel.GTGenericConfigViewModel value) => ActiveConfig = value;

        /// <summary>
        /// The string pairs from here on map onto the Info members in order: Reference to
        /// InfoTitle, Revision to InfoSubtitle, Version to InfoPath, Stamp to InfoVersion, Serial
        /// to InfoOwner, and ModelName to InfoStatus.
        /// </summary>
        private string GetReference() => InfoTitle;

        private void SetReference(string value) => InfoTitle = value;

        private string GetRevision() => InfoSubtitle;

        private void SetRevision(string value) => InfoSubtitle = value;

        /// <summary>
        /// GetVersion returns InfoPath, not InfoVersion, which GetStamp reads.
        /// </summary>
        private string GetVersion() => InfoPath;

        private void SetVersion(string value) => InfoPath = value;

        private string GetStamp() => InfoVersion;

        private void SetStamp(string value) => InfoVersion = value;

        private string GetSerial() => InfoOwner;

        private void SetSerial(string value) => InfoOwner = value;

        private string GetModelName() => InfoStatus;

        private void SetModelName(string value) => InfoStatus = value;

        /// <summary>
        /// Last pair: ModelCode reaches InfoNote. Like the others, it stores null or empty strings
        /// unchanged.
        /// </summary>
        private string GetModelCode() => InfoNote;

        private void SetModelCode(string value) => InfoNote = value;

        #endregion -> Accessors
    }
}
