using System;
using App_AutoCad.DApp.AutoCad.Enums;
using Shared.DApp;
using Shared.Enums.ELROTRA;

namespace Database.Model.Templates.System
{
    /// <summary>
    /// An AutoCAD project: the project settings its aspect introduces.
    /// </summary>
    public interface IGTAcadProject : IJalleMexConfiguration, ICloneable
    {
        /// <summary>
        /// The attributes of AppId supply the product switch and the executable.
        /// </summary>
        GTAutoCadAppId AppId { get; set; }

        string Comment { get; set; }

        string DataDir { get; set; }

        string ExternStartCmd { get; set; }

        string ExternStartCmdArgs { get; set; }

        string InstallDir { get; set; }

        string ProjectDir { get; set; }

        string ProjectImage { get; set; }

        int SortPos { get; set; }

        string StartupFolder { get; set; }

        GTYesNo SyncBeforeProjectStart { get; set; }

        /// <summary>
        /// A nullable int, unlike the GTYesNo switches beside it.
        /// </summary>
        int? UseExternStart { get; set; }

        GTYesNo UseGroups { get; set; }

        GTAutoCadVersion Version { get; set; }
    }
}
