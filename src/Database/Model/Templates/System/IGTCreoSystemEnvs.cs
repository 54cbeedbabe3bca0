using Api.Enums.ELROTRA;
using Shared.Enums.ELROTRA;

namespace Database.Model.Templates.System
{
    /// <summary>
    /// The Creo system environment: the settings of a global, unit, computer or user level that its aspect introduces.
    /// </summary>
    public interface IGTCreoSystemEnvs : IGTSystemEnvs, IGTHasStandardSystemEnvs, IGTHasDefaults<IGTCreoSystemEnvs>, IGTHasIdentifier
    {
        string AltPath { get; set; }

        GTYesNo AutoReg { get; set; }

        GTYesNo AutoRen { get; set; }

        string BrowserUrls { get; set; }

        GTYesNo CalLicExtensions { get; set; }

        GTYesNo CompressWs { get; set; }

        GTConfigFileLocation ConfigFileLocation { get; set; }

        GTYesNo ConfigInHome { get; set; }

        GTYesNo CopyConfigPro { get; set; }

        GTYesNo CopyConfigSup { get; set; }

        GTYesNo CopyConfigUi { get; set; }

        GTYesNo CopyConfVal { get; set; }

        string CreoAgentHome { get; set; }

        string Data { get; set; }

        int? DefaultLicBorrowDuration { get; set; }

        /// <summary>
        /// DelConfigPro and DelConfigUi each come in four variants (AltPath, Home, Start, Text),
        /// while DelConfigSup comes only in AltPath and Text.
        /// </summary>
        GTYesNo DelConfigProInAltPath { get; set; }

        GTYesNo DelConfigProInHome { get; set; }

        GTYesNo DelConfigProInStart { get; set; }

        GTYesNo DelConfigProInText { get; set; }

        GTYesNo DelConfigSupInAltPath { get; set; }

        GTYesNo DelConfigSupInText { get; set; }

        GTYesNo DelConfigUiInAltPath { get; set; }

        GTYesNo DelConfigUiInHome { get; set; }

        GTYesNo DelConfigUiInStart { get; set; }

        GTYesNo DelConfigUiInText { get; set; }

        GTYesNo DeleteConfVal { get; set; }

        GTYesNo DisplayCreoSel { get; set; }

        /// <summary>
        /// GTDisplayProjects has Inherit at -1 and No at 0, so a zero value means No, not unset;
        /// Deactivated (2) is a third state besides yes and no.
        /// </summary>
        GTDisplayProjects DisplayInvalidProjects { get; set; }

        GTYesNo DisplayLangSel { get; set; }

        GTYesNo DupGroup { get; set; }

        GTYesNo EnableStopBatches { get; set; }

        GTYesNo EnableWfKeys { get; set; }

        GTYesNo FilterCreoLang { get; set; }

        GTYesNo GetLicExtensions { get; set; }

        GTYesNo GetUsedBy { get; set; }

        GTYesNo GtfcAdmin { get; set; }

        GTCreoLangId Lang { get; set; }

        int? MaxHttpUpload { get; set; }

        /// <summary>
        /// Like DefaultLicBorrowDuration, this is a nullable int, so either limit can be left
        /// without a value.
        /// </summary>
        int? MaxLicBorrowDuration { get; set; }

        string Mc { get; set; }

        GTYesNo OnlyProjectKey { get; set; }

        GTYesNo OptimizeActivex { get; set; }

        string PlotConfigDir { get; set; }

        string PlotFileDir { get; set; }

        string ProeDir { get; set; }

        string ProeStdKey { get; set; }

        string ProeUserDir { get; set; }

        int? ProWtThreads { get; set; }

        int? PTCDefaultLicServer { get; set; }

        string PtcWfCache { get; set; }

        string PtcWfRoot { get; set; }

        GTYesNo ShowLics { get; set; }

        GTYesNo ShowNewVersionNotification { get; set; }

        int? StopWssize { get; set; }

        GTYesNo SyncBeforeProjectStart { get; set; }

        GTYesNo SyncOnDisconnect { get; set; }

        /// <summary>
        /// GTPsfSyncType names only Inherit (2) and No (0), using GTYesNo's numbers, so a zero
        /// value here reads as No rather than unset.
        /// </summary>
        GTPsfSyncType SyncProeKeys { get; set; }

        int? TimeoutFlexServer { get; set; }

        string TrailDir { get; set; }

        GTUiFileLocation UiFileLocation { get; set; }

        GTYesNo UseAltPath { get; set; }

        /// <summary>
        /// This holds a GTTbxSearchMode, the Windchill search mode (Inherit at 0, Yes, No,
        /// NoNoregister), unlike CoCreate's UsePdm, which is a GTCedPdm.
        /// </summary>
        GTTbxSearchMode UsePdm { get; set; }

        string UserConfigDir { get; set; }

        string UserConfigPro { get; set; }

        string UserConfigUi { get; set; }

        string WcContext { get; set; }

        /// <summary>
        /// Inherit is the 0 value, and Produkt, Projekt and Bibliothek are the context kinds.
        /// </summary>
        GTElrotraWcContextType WcContextType { get; set; }

        GTYesNo WcSetOnline { get; set; }

        string WcSrvName { get; set; }

        string WcSrvUrl { get; set; }

        string WcWs { get; set; }
    }
}
