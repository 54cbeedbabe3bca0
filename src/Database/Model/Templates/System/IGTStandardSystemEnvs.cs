/*
 * Declares the settings that every application shares on one environment level: the authentication
 * provider, the desktop link, license borrowing and server timeouts, display switches, the sync
 * schedule, and the user and stools paths and servers. It carries a database Id and a SetToDefault
 * that returns IGTStandardSystemEnvs, and the application-specific interfaces reach it through
 * IGTHasStandardSystemEnvs. Yes/no switches use GTYesNo, while numeric options such as
 * ItemsPerPage and SyncInterval are nullable ints, so they can hold no value.
 */
using Api.Enums.ELROTRA;
using Shared.Enums.ELROTRA;

namespace Database.Model.Templates.System
{
    /// <summary>
    /// The general client settings that every application shares, on a global, unit, computer or user level.
    /// </summary>
    public interface IGTStandardSystemEnvs : IGTSystemEnvs, IGTHasDefaults<IGTStandardSystemEnvs>, IGTHasIdentifier
    {
        GTYesNo AlwaysShowPaa { get; set; }

        string AuthProvider { get; set; }

        /// <summary>
        /// AuthProviderConfig is the only binary member, a byte array that sits beside the provider
        /// name in AuthProvider and the separate string AuthProviderSignature.
        /// </summary>
        byte[] AuthProviderConfig { get; set; }

        string AuthProviderSignature { get; set; }

        GTYesNo Autostart { get; set; }

        GTYesNo CreateDesktopLink { get; set; }

        string Data { get; set; }

        int? DefaultLicBorrowDuration { get; set; }

        int? DeleteFromClient { get; set; }

        string DesktopLinkArguments { get; set; }

        string DesktopLinkDisplayName { get; set; }

        string DesktopLinkExecutionPath { get; set; }

        int? DisableSatServer { get; set; }

        GTYesNo DisableSupport { get; set; }

        GTDisplayProjects DisplayInvalidProjects { get; set; }

        GTYesNo DisplayLangSel { get; set; }

        GTYesNo DisplayWarnings { get; set; }

        GTYesNo GetUsedBy { get; set; }

        string HelpUrl { get; set; }

        int? ItemsPerPage { get; set; }

        int? LicenseAutoCheckin { get; set; }

        GTYesNo LogNoProjectPermissions { get; set; }

        int? MaxLicBorrowDuration { get; set; }

        GTYesNo PersistentStoolsLws { get; set; }

        GTYesNo PersistentUserLws { get; set; }

        GTYesNo SendErrorResult { get; set; }

        GTYesNo SendResult { get; set; }

        GTYesNo ShowAutoProjects { get; set; }

        GTYesNo ShowLics { get; set; }

        GTYesNo ShowNewVersionNotification { get; set; }

        string StoolsLw { get; set; }

        GTYesNo StoolsLwMapping { get; set; }

        string StoolsLwPath { get; set; }

        string StoolsServer { get; set; }

        GTYesNo SyncActive { get; set; }

        /// <summary>
        /// The sync is described by three members: SyncCronType is a GTSyncCronType, SyncInterval
        /// is the nullable int beside it, and SyncActive is the GTYesNo switch.
        /// </summary>
        GTSyncCronType SyncCronType { get; set; }

        string SyncDestination { get; set; }

        int? SyncInterval { get; set; }

        int? TimeoutFlexserver { get; set; }

        string UserApplConfig { get; set; }

        string UserConfigDir { get; set; }

        string UserConfigPro { get; set; }

        string UserLw { get; set; }

        GTYesNo UserLwMapping { get; set; }

        string UserServer { get; set; }
    }
}
