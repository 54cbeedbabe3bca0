/*
 * Holds inventor project settings as a view model: private setting fields plus four public
 * auto-properties for folders, paths and standard environments. The PostSharp
 * NotifyPropertyChanged aspect on the class adds change notification, so these auto-properties
 * raise change events without hand-written setters.
 */
using App_Inventor.DApp.Inventor.Enums;
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.Inventor.UI.ToolTips;
using GARDENOR.Shared.ViewModel;
using PostSharp.Patterns.Model;
using GTYesNo = global::Shared.Enums.ELROTRA.GTYesNo;

namespace GARDENOR.ViewModel
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public sealed partial class GTInventorViewModel : GTAbstractProjectViewModel<GTInventorToolTipViewModel>, IGTInvSystemEnvs, IGTHasStandardSystemEnvs, IGTHasDefaults<IGTInvSystemEnvs>, IGTHasIdentifier, IGTSystemEnvs
    {
        private GTYesNo yesNoSettingSix;
        private GTYesNo yesNoSettingSeven;
        private GTYesNo yesNoSettingEight;
        /// <summary>
        /// Readonly, so it can be assigned only at declaration or in a constructor of this class.
        /// </summary>
        private readonly string textSettingTwo;
        private GTYesNo yesNoSettingNine;
        private IGTInvSystemEnvs parentEnvironment;
        private long numberSettingOne;
        private string textSettingThree;
        private GTInventorLang languageSetting;
        /// <summary>
        /// Nullable, so null is a state distinct from zero.
        /// </summary>
        private int? optionalCountTwo;
        private IGTStandardSystemEnvs standardEnvironment;
        private string textSettingFour;
        private GTYesNo yesNoSettingTen;
        private long numberSettingTwo;
        private GTInvConfigFileLocation configFileLocationSetting;
        private string textSettingFive;

        public string StartupFolder { get; set; }

        /// <summary>
        /// An auto-property with its own hidden backing store; setting it leaves the
        /// standardEnvironment field unchanged.
        /// </summary>
        public IGTStandardSystemEnvs StandardSystemEnvs { get; set; }

        public string UiPath { get; set; }

        public string InstallDir { get; set; }
    }
}
