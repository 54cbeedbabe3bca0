/*
 * Declares the settings of an Inventor project: paths and start commands, language and version
 * enums, yes/no switches and a sort position, on top of what IJalleMexConfiguration brings.
 * Through ICloneable an implementation hands out a copy typed as object, so callers cast it back.
 */
using System;
using App_Inventor.DApp.Inventor.Enums;
using Shared.DApp;
using Shared.Enums.ELROTRA;

namespace Database.Model.Templates.System
{
    /// <summary>
    /// An Inventor project: the project settings its aspect introduces.
    /// </summary>
    public interface IGTInvProject : IJalleMexConfiguration, ICloneable
    {
        string Comment { get; set; }

        string ContentCenterDir { get; set; }

        string DataDir { get; set; }

        string ExternStartCmd { get; set; }

        string ExternStartCmdArgs { get; set; }

        /// <summary>
        /// FilterLang and SyncBeforeProjectStart are nullable shorts here, while IGTInvSystemEnvs
        /// declares both as GTYesNo, so any copy between the two needs a conversion.
        /// </summary>
        short? FilterLang { get; set; }

        string InstallDir { get; set; }

        GTInventorLang Lang { get; set; }

        GTYesNo Pdm { get; set; }

        string ProjectDir { get; set; }

        string ProjectImage { get; set; }

        int SortPos { get; set; }

        string StartupFolder { get; set; }

        short? SyncBeforeProjectStart { get; set; }

        int? UseExternStart { get; set; }

        GTYesNo UseGroups { get; set; }

        GTYesNo UseReadOnlyMode { get; set; }

        GTInventorVersion Version { get; set; }
    }
}
