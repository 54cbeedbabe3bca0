/*
 * Declares the settings of a SolidWorks project. It has the same members as IGTInvProject but uses
 * the SolidWorks language and version enums and has no ContentCenterDir or UseReadOnlyMode. As an
 * ICloneable it hands out its copy typed as object, so callers cast it back.
 */
using System;
using App_SolidWorks.DApp.SolidWorks.Enums;
using Shared.DApp;
using Shared.Enums.ELROTRA;

namespace Database.Model.Templates.System
{
    /// <summary>
    /// A SolidWorks project: the project settings its aspect introduces.
    /// </summary>
    public interface IGTSwxProject : IJalleMexConfiguration, ICloneable
    {
        string Comment { get; set; }

        string DataDir { get; set; }

        string ExternStartCmd { get; set; }

        string ExternStartCmdArgs { get; set; }

        short? FilterLang { get; set; }

        string InstallDir { get; set; }

        GTSolidWorksLang Lang { get; set; }

        GTYesNo Pdm { get; set; }

        string ProjectDir { get; set; }

        string ProjectImage { get; set; }

        int SortPos { get; set; }

        string StartupFolder { get; set; }

        short? SyncBeforeProjectStart { get; set; }

        int? UseExternStart { get; set; }

        GTYesNo UseGroups { get; set; }

        GTSolidWorksVersion Version { get; set; }
    }
}
