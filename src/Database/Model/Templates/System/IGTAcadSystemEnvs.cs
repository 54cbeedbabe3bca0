using Shared.Enums.ELROTRA;

namespace Database.Model.Templates.System
{
    /// <summary>
    /// The AutoCAD system environment: the settings of a global, unit, computer or user level that its aspect introduces.
    /// </summary>
    public interface IGTAcadSystemEnvs : IGTSystemEnvs, IGTHasStandardSystemEnvs, IGTHasDefaults<IGTAcadSystemEnvs>, IGTHasIdentifier
    {
        int? DefaultLicBorrowDuration { get; set; }

        GTYesNo EnableStopBatches { get; set; }

        string InstallDir { get; set; }

        int? MaxLicBorrowDuration { get; set; }

        string StartupFolder { get; set; }

        GTYesNo SyncBeforeProjectStart { get; set; }

        string UserConfigDir { get; set; }

        GTYesNo FilterLang { get; set; }

        string Data { get; set; }
    }
}
