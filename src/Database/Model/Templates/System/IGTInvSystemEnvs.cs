/*
 * Declares the Inventor settings of one environment level. It also carries the link to the shared
 * standard settings (StandardSystemEnvs with SystemEnvId), a database Id, and SetToDefault, which
 * returns an IGTInvSystemEnvs. Its members pair copy and delete switches for add-ins, application
 * configuration, Content Center libraries, custom file and project file with locations and paths
 * for the configuration and the UI.
 */
using App_Inventor.DApp.Inventor.Enums;
using Shared.Enums.ELROTRA;

namespace Database.Model.Templates.System
{
    /// <summary>
    /// The Inventor system environment: the settings of a global, unit, computer or user level that its aspect introduces.
    /// </summary>
    public interface IGTInvSystemEnvs : IGTSystemEnvs, IGTHasStandardSystemEnvs, IGTHasDefaults<IGTInvSystemEnvs>, IGTHasIdentifier
    {
        GTInvAddInLocation AddInLocation { get; set; }

        GTYesNo CanSelectMode { get; set; }

        /// <summary>
        /// ConfigLocation and UiLocation share the enum GTInvConfigFileLocation, and each has a
        /// string path property, ConfigPath and UiPath.
        /// </summary>
        GTInvConfigFileLocation ConfigLocation { get; set; }

        string ConfigPath { get; set; }

        string ContentCenterDir { get; set; }

        GTYesNo CopyAddIns { get; set; }

        GTYesNo CopyApplConfig { get; set; }

        GTYesNo CopyContentCenterLibs { get; set; }

        GTYesNo CopyCustomFile { get; set; }

        GTYesNo CopyPrjFile { get; set; }

        string Data { get; set; }

        /// <summary>
        /// DefaultLicBorrowDuration and MaxLicBorrowDuration are nullable ints, so either can hold
        /// no value; IGTStandardSystemEnvs declares the same two names with the same type.
        /// </summary>
        int? DefaultLicBorrowDuration { get; set; }

        GTYesNo DelAddInsDependent { get; set; }

        GTYesNo DelAddInsIndependent { get; set; }

        GTYesNo DelApplConfig { get; set; }

        GTYesNo DelContentCenterLibs { get; set; }

        GTYesNo DelCustomFile { get; set; }

        GTYesNo DelPrjFile { get; set; }

        GTYesNo EnableStopBatches { get; set; }

        GTYesNo FilterLang { get; set; }

        string InstallDir { get; set; }

        GTInventorLang Lang { get; set; }

        int? MaxLicBorrowDuration { get; set; }

        string StartupFolder { get; set; }

        GTYesNo SyncBeforeProjectStart { get; set; }

        GTInvConfigFileLocation UiLocation { get; set; }

        string UiPath { get; set; }

        string UserApplConfig { get; set; }

        string UserConfigDir { get; set; }

        string UserCustomFile { get; set; }
    }
}
