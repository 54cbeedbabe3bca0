/*
 * Places a config.val into the Creo working directory. OnDo first deletes any existing config.val
 * there, then copies in the one that GetConfigVal finds; each step runs only when its yes/no
 * system setting is Yes. GetConfigVal tries a fixed list of candidate folders and returns the
 * first hit, using SearchForConfigVal for each folder. Delete and copy failures are logged, not
 * rethrown, so they never stop the task.
 */
using System;
using System.IO;
using System.Linq;
using Api.Enums.ELROTRA;
using NLog;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using Shared.Util;
using IGTCreoProject = Shared.DApp.Generic.IGTBasicProject<GARDENOR.Shared.DB.DTO.GTCreoProjectDto, Database.Model.Templates.System.IGTCreoSystemEnvs, GARDENOR.Shared.DApp.Creo.GTCreoLicenseContext>;

namespace GARDENOR.Core.DApp.Creo.ConfigTasks; 

internal class GTConfigValTask : GTGenericCreoTask {
    private const    string ConfigVal      = "config.val";
    private const    string FoundConfigVal = "Found config.val in {0}";
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// The search order is: the current user folder (only when GTGlobals.UseUnits() is true), the
    /// project folder, the unit folders in reverse (again only with units), and last the standard
    /// folder. The standard folder's result is returned unchecked, so the result is empty when no
    /// folder holds the file.
    /// </summary>
    public string GetConfigVal(IGTCreoProject prj) {
        string? destination;

        if (GTGlobals.UseUnits()) {
            destination = SearchForConfigVal(GTAppUtil.GetCurrentUserFolder("parametric"), prj.Prj.TbxSearchMode);
            if (!destination.IsEmpty()) return destination;
        }

        destination = SearchForConfigVal(GTAppUtil.GetProjectFolder(prj.Prj.TxtApplprojectdir, "parametric"), prj.Prj.TbxSearchMode);

        if (!destination.IsEmpty()) return destination;

        if (GTGlobals.UseUnits()) {
            // Reversing makes the last unit folder take precedence; with unit folders A, B, C, the
            // code checks C first and reaches B only if C has no file.
            foreach (string? folder in GTAppUtil.GetCurrentUnitFolders("parametric").Reverse()) {
                destination = SearchForConfigVal(folder, prj.Prj.TbxSearchMode);
                if (!destination.IsEmpty()) return destination;
            }
        }

        destination = SearchForConfigVal(GTAppUtil.GetStandardFolder("parametric"), prj.Prj.TbxSearchMode);

        return destination;
    }

    public override void OnDo(IGTCreoProject prj, GTCreoApp app) {
        Logger.Info("{0}", new string('-', 68));
        Logger.Info("Start creating config.val");

        string? destination = Path.Combine(app.WorkingDir, ConfigVal);

        // Deleting must come before copying, because File.Copy here does not overwrite. If delete
        // is disabled and a config.val already exists, the copy throws and the error is only
        // logged.
        if (prj.SysEnv.DeleteConfVal != GTYesNo.Yes)
            Logger.Info("Delete config.val disabled");
        else
            DeleteConfigVal(destination);

        if (prj.SysEnv.CopyConfVal != GTYesNo.Yes)
            Logger.Info("Copy config.val disabled");
        else
            CopyConfigVal(prj, app, destination);

        Logger.Info("Finished creating config.val");
        Logger.Info("");
    }

    private void CopyConfigVal(IGTCreoProject prj, GTCreoApp app, string destination) {
        Logger.Info("Start copy config.val");

        string? source = GetConfigVal(prj);

        if (source.IsEmpty()) {
            Logger.Info("Found no config.val");
            return;
        }

        Logger.Info("Copy {0} to {1}", ConfigVal, app.WorkingDir);

        try {
            File.Copy(source, destination);
        }
        catch (Exception ex) {
            Logger.Info("Error copying config.val {0}", ex.Message);
            Logger.Debug(ex);
        }
    }

    private static void DeleteConfigVal(string destination) {
        if (!File.Exists(destination)) return;

        Logger.Info("Start deleting config.val");

        try {
            File.Delete(destination);
        }
        catch (Exception ex) {
            Logger.Info("Error deleting config.val {0}", ex.Message);
            Logger.Debug(ex);
        }

        // This line is also logged when the delete failed.
        Logger.Info("Finished deleting config.val");
    }

    /// <summary>
    /// The folder\PDM\config.val path is checked first, but only when the search mode is Yes.
    /// Otherwise, or when that file is missing, it looks for config.val in the parametric project
    /// folder derived from the given folder. It returns string.Empty, not null, when neither file
    /// exists.
    /// </summary>
    private static string? SearchForConfigVal(string folder, GTTbxSearchMode tbxSearchMode) {
        string? destination = Path.Combine(folder, "PDM", ConfigVal);

        if (tbxSearchMode == GTTbxSearchMode.Yes && File.Exists(destination)) {
            Logger.Info(FoundConfigVal, destination);
            return destination;
        }

        destination = Path.Combine(GTAppUtil.GetProjectFolder(folder, "parametric"), ConfigVal);

        if (!File.Exists(destination)) return string.Empty;

        Logger.Info(FoundConfigVal, destination);
        return destination;
    }
}
