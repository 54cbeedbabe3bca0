/*
 * Declares the SolidWorks settings of one environment level. It also carries the link to the
 * shared standard settings, a database Id, and SetToDefault, which returns an IGTSwxSystemEnvs.
 */
using App_SolidWorks.DApp.SolidWorks.Enums;
using Shared.Enums.ELROTRA;

namespace Database.Model.Templates.System
{
    /// <summary>
    /// The SolidWorks system environment: the settings of a global, unit, computer or user level that its aspect introduces.
    /// </summary>
    public interface IGTSwxSystemEnvs : IGTSystemEnvs, IGTHasStandardSystemEnvs, IGTHasDefaults<IGTSwxSystemEnvs>, IGTHasIdentifier
    {
        GTYesNo CopySldReg { get; set; }

        string Data { get; set; }

        /// <summary>
        /// DefaultLicBorrowDuration is a string here, while MaxLicBorrowDuration below and both
        /// borrow durations in IGTInvSystemEnvs and IGTStandardSystemEnvs are nullable ints, so
        /// moving a value across needs a conversion.
        /// </summary>
        string DefaultLicBorrowDuration { get; set; }

        GTYesNo DelConfigCurrentUser { get; set; }

        GTYesNo EnableStopBatches { get; set; }

        GTYesNo FilterLang { get; set; }

        GTYesNo GetUsedBy { get; set; }

        string InstallDir { get; set; }

        GTSolidWorksLang Lang { get; set; }

        int? MaxLicBorrowDuration { get; set; }

        GTYesNo ShowLics { get; set; }

        string StartupFolder { get; set; }

        GTYesNo SyncBeforeProjectStart { get; set; }

        int? TimeoutFlexNetServer { get; set; }

        string UserConfigDir { get; set; }

        string UserConfigSldreg { get; set; }
    }
}
