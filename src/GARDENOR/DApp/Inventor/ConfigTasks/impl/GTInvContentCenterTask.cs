/*
 * Copies Inventor Content Center data from a per-version source folder into either the Autodesk
 * ProgramData tree or a custom library folder, depending on the project settings. Only OnValidate
 * sets _targetContentCenterDir and _isDefaultLocation, so OnBeforeDo and OnDo depend on it having
 * run first for the same project. OnBeforeDo creates the target folder when copying is enabled.
 * OnDo finds the source under the data folder plus the version's display name, then either mirrors
 * the whole tree or flattens the library files into the target. Files whose names start with an
 * underscore are skipped in both copy modes.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using GARDENOR.Core.DApp.Inventor;
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.Inventor;
using GARDENOR.Shared.Logging;
using NLog;
using Shared.DApp;
using Shared.DApp.Generic;
using Shared.Enums;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using Shared.Util;

namespace GARDENOR.DApp.Inventor.ConfigTasks.impl
{
    public class GTInvContentCenterTask : GTGenericInventorTask
    {
        #region Fields

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Machine-wide application data folder joined with "Autodesk"; the default target and the
        /// mirrored copy destination are both built under it.
        /// </summary>
        private static readonly string AdskProgramData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Autodesk");

        /// <summary>
        /// Set by OnValidate: true when the project has no ContentCenterDir, which makes OnDo
        /// mirror the whole year folder instead of copying only library files.
        /// </summary>
        private bool _isDefaultLocation;
        private string _targetContentCenterDir;
        #endregion

        #region Implementation

        /// <summary>
        /// Creates the folder only when copying is enabled; _targetContentCenterDir comes from the
        /// earlier OnValidate call.
        /// </summary>
        public override void OnBeforeDo(IGTBasicProject<IGTInvProject, IGTInvSystemEnvs, GTInventorLicenseContext> prj, GTInventorApp app)
        {
            //create content center folder if not exists
            if (prj.SysEnv.CopyContentCenterLibs == GTYesNo.Yes && !GTFileUtil.DirectoryExists(_targetContentCenterDir))
            {
                Directory.CreateDirectory(_targetContentCenterDir);
            }
        }

        public override void OnDo(IGTBasicProject<IGTInvProject, IGTInvSystemEnvs, GTInventorLicenseContext> prj, GTInventorApp app)
        {
            Logger.Info("{0}", new string('-', 68));
            Logger.Info("Start copying Content Center data");
            // This returns before the try block, so the "Finished" log lines are written only when
            // copying is enabled.
            if (prj.SysEnv.CopyContentCenterLibs != GTYesNo.Yes)
            {
                Logger.Info("Copy Content Center data disabled.");
                return;
            }

            try
            {
                Logger.Info("Copy Content Center data enabled.");
                // A rooted resolved DataDir is used as it is; an empty or relative one is placed
                // under the app's "inventor" data folder, e.g. DataDir "cc" gives <inventor
                // data>\cc, and a null DataDir gives the data folder itself.
                string dataFolder = prj.Prj.DataDir.IsEmpty() || !Path.IsPathRooted(app.ResolveSetting(prj.Prj.DataDir))
                                        ? Path.Combine(GTAppUtil.GetDataFolder("inventor"), prj.Prj.DataDir ?? "")
                                        : app.ResolveSetting(prj.Prj.DataDir);
                // The version's display name is the per-year subfolder name, used both for the
                // source here and for the ProgramData target.
                string yearFolder = GTEnumHelperUtil.GetDisplayNameAttribute(prj.Prj.Version);
                string sourceContentCenterDir = Path.Combine(dataFolder, yearFolder);

                if (!GTFileUtil.DirectoryExists(sourceContentCenterDir))
                {
                    Logger.Info("Folder {0} does not exist. Skip copying Content Center data.", sourceContentCenterDir);
                    return;
                }

                //check if target is inside ProgramData
                if (_isDefaultLocation)
                {
                    // In default mode the copy goes to Autodesk\<year>, not to the computed
                    // Content Center\Libraries path, so the source's own subfolders decide where
                    // each file lands.
                    string curYearContentCenterDir = Path.Combine(AdskProgramData, yearFolder);
                    CopyContentCenterDir(sourceContentCenterDir, curYearContentCenterDir);
                }
                else
                {
                    CopyContentCenterLibs(sourceContentCenterDir);
                }
            }
            finally
            {
                Logger.Info("Finished copying Content Center data");
                Logger.Info("");
            }
        }

        /// <summary>
        /// Any failure while resolving the target is logged and rethrown as validation error ERR-3;
        /// the finally block still posts the collected messages for the project.
        /// </summary>
        public override void OnValidate(IGTBasicProject<IGTInvProject, IGTInvSystemEnvs, GTInventorLicenseContext> prj, GTInventorApp app)
        {
            var sb = new ConcurrentBag<string> { "**********", "\tStart calculate Inventor Content Center files" };
            try
            {
                //add content center folder
                try
                {
                    _targetContentCenterDir = prj.Prj.ContentCenterDir;
                    if (_targetContentCenterDir.IsEmpty())
                    {
                        // Example: an empty ContentCenterDir gives <ProgramData>\Autodesk\<year
                        // display name>\Content Center\Libraries.
                        _targetContentCenterDir = Path.Combine(AdskProgramData, GTEnumHelperUtil.GetDisplayNameAttribute(prj.Prj.Version),
                                                               "Content Center", "Libraries");
                        _isDefaultLocation = true;
                        sb.Add("\tTarget of Inventor Content Center libraries: ProgramData");
                    }
                    else
                    {
                        _isDefaultLocation = false;
                        sb.Add("\tTarget of Inventor Content Center libraries: Custom");
                    }

                    sb.Add("\t\tLocation " + _targetContentCenterDir);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                    throw new GTValidationException("ERR-3", "Error during Content Center file handling " + ex.Message, GTErrorObject.GTSeverity.Error);
                }
            }
            finally
            {
                sb.Add("\tFinished calculate Inventor Content Center files");
                sb.Add("**********");
                JalleMexLogger.GetInstance().AddMessage(prj.Prj.ProjectId, JalleMexType.Inventor, sb);
            }
        }

        /// <summary>
        /// Recreates every source subfolder under target first, then copies the files; each target
        /// path is built by replacing the source prefix, e.g. &lt;source&gt;\Libraries\a.idcl
        /// becomes &lt;target&gt;\Libraries\a.idcl.
        /// </summary>
        private void CopyContentCenterDir(string source, string target)
        {
            Directory.CreateDirectory(target);
            foreach (string dirPath in Directory.EnumerateDirectories(source, "*", SearchOption.AllDirectories))
            {
                Directory.CreateDirectory(dirPath.Replace(source, target));
            }

            foreach (string newPath in Directory.EnumerateFiles(source, "*.*", SearchOption.AllDirectories))
            {
                if (Path.GetFileName(newPath).StartsWith("_")) //ignore config files starting with '_'
                {
                    continue;
                }
                GTFileUtil.Copy(newPath, newPath.Replace(source, target), false);
            }
        }

        /// <summary>
        /// Flattens every .idcl file from any depth of source into the single target folder, so
        /// files with the same name in different subfolders map to the same target path.
        /// </summary>
        private void CopyContentCenterLibs(string source)
        {
            foreach (string sourcePath in Directory.EnumerateFiles(source, "*.idcl", SearchOption.AllDirectories))
            {
                string libFilename = Path.GetFileName(sourcePath);
                if (libFilename.StartsWith("_")) //ignore config files starting with '_'
                {
                    continue;
                }
                string newPath = Path.Combine(_targetContentCenterDir, libFilename);
                GTFileUtil.Copy(sourcePath, newPath, false);
            }
        }

        #endregion
    }
}
