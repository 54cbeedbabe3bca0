using App_CED.DApp.CoCreate.Enum;
using Shared.Enums.ELROTRA;

namespace Database.Model.Templates.System
{
    /// <summary>
    /// The CoCreate system environment: the settings of a global, unit, computer or user level that its aspect introduces.
    /// </summary>
    public interface IGTCedSystemEnvs : IGTSystemEnvs, IGTHasStandardSystemEnvs, IGTHasDefaults<IGTCedSystemEnvs>, IGTHasIdentifier
    {
        GTYesNo AllowInteraction { get; set; }

        /// <summary>
        /// Nullable, so an unset duration can be told apart from 0.
        /// </summary>
        int? DefaultLicBorrowDuration { get; set; }

        GTYesNo DelDefaultSettings { get; set; }

        string DelFiles { get; set; }

        GTYesNo DelPlotDefs { get; set; }

        GTYesNo DelSolidPowerDir { get; set; }

        GTYesNo DisplayLangSel { get; set; }

        GTYesNo FilterLang { get; set; }

        GTYesNo GetUsedBy { get; set; }

        GTYesNo HpglPlotten { get; set; }

        string InstallDir { get; set; }

        string JavaHome { get; set; }

        /// <summary>
        /// Free text here, whereas the Creo environment uses GTCreoLangId.
        /// </summary>
        string Lang { get; set; }

        string LicenseServer { get; set; }

        int? MaxLicBorrowDuration { get; set; }

        string PlotFile { get; set; }

        GTYesNo ShowLics { get; set; }

        string SolidPowerParts { get; set; }

        GTYesNo StoreLayoutFile { get; set; }

        GTYesNo SyncBeforeProjectStart { get; set; }

        /// <summary>
        /// A string here, whereas the Creo environment keeps TimeoutFlexServer as int?.
        /// </summary>
        string TimeoutLicServer { get; set; }

        string TsProDir { get; set; }

        /// <summary>
        /// GTCedPdm rather than GTYesNo. Its Inherit is 0 and its No is 1.
        /// </summary>
        GTCedPdm UsePdm { get; set; }

        string UserDir { get; set; }

        GTYesNo UseTsPro { get; set; }

        string WgmHome { get; set; }

        string WmdtDir { get; set; }

        string WmdtDirCustom { get; set; }

        string WmdtProfile { get; set; }

        string WorkDir { get; set; }

        GTYesNo WritePlotDefs { get; set; }
    }
}
