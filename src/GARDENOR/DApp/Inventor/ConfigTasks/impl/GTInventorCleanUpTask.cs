/*
 * Clears Inventor user configuration before a run. OnValidate works out the paths of
 * UserApplicationOptions.xml, InventorCustomization.xml, the project file folder and the Content
 * Center library folder, creates missing folders, stores the two XML paths on the project and
 * checks write access for each item the settings mark for deletion. OnBeforeDo then deletes those
 * items according to the same SysEnv flags, so it relies on OnValidate having filled the fields.
 * OnDo only logs and reports progress.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Text.RegularExpressions;
using App_Inventor.DApp.Inventor.Enums;
using Database.Model.Templates.System;
using Database.Model.Templates.System.Dto;
using GARDENOR.Core.DApp.Inventor;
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
using File = System.IO.File;

// ReSharper disable InconsistentNaming

namespace GARDENOR.DApp.Inventor.ConfigTasks.impl
{
    public class GTInventorCleanUpTask : GTGenericInventorTask
    {
        #region Fields

        /// <summary>
        /// Error code for each failed write-access check in OnValidate.
        /// </summary>
        private const string Err4 = "ERR-4";
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private string _applOptionsXml;
        private string _contentCenterDir;
        private string _invCustomXml;
        /// <summary>
        /// Folder whose *.ipj files are deleted: the project's startup folder, or the common
        /// Inventor folder when none is set.
        /// </summary>
        private string _prjFileLocation;

        #endregion

        #region Methods

        public override void OnBeforeDo(
            IGTBasicProject<IGTInvProject, IGTInvSystemEnvs, GTInventorLicenseContext> prj, GTInventorApp app)
        {
            Logger.Info("{0}", new string('-', 68));
            Logger.Info("Start clean up");

            // Each deletion has its own flag. An exception in one step stops the later ones, since
            // nothing here catches it.
            if (prj.SysEnv.DelApplConfig == GTYesNo.Yes)
                DoDeleteXmlFile(_applOptionsXml);
            else
                Logger.Info("Skip deleting UserApplicationOptions.xml");

            if (prj.SysEnv.DelCustomFile == GTYesNo.Yes)
                DoDeleteXmlFile(_invCustomXml);
            else
                Logger.Info("Skip deleting InventorCustomization.xml");

            if (prj.SysEnv.DelPrjFile == GTYesNo.Yes)
                DoDeletePrjFiles();
            else
                Logger.Info("Skip deleting project files (*.ipj)");

            // Also requires the folder to exist, because enumerating a missing folder would throw.
            if (prj.SysEnv.DelContentCenterLibs == GTYesNo.Yes && GTFileUtil.DirectoryExists(_contentCenterDir))
                DoDeleteContentCenterLibs();
            else
                Logger.Info("Skip deleting Content Center libraries");

            Logger.Info("Finished clean up");
            Logger.Info("");
        }

        public override void OnDo(IGTBasicProject<IGTInvProject, IGTInvSystemEnvs, GTInventorLicenseContext> prj,
            GTInventorApp app)
        {
            try
            {
                Logger.Info("{0}", new string('-', 68));
                // Only sends a progress message; errors are logged here and not rethrown.
                prj.SendProgressDetail("Copy UserApplicationOptions.xml");
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                Logger.Info("");
            }
        }

        public override void OnValidate(IGTBasicProject<IGTInvProject, IGTInvSystemEnvs, GTInventorLicenseContext> prj,
            GTInventorApp app)
        {
            var collector = new ConcurrentBag<string>
            {
                "**********",
                "\tStart calculate inventor files"
            };

            try
            {
                // If GetRelease returns R, the folder is "Inventor R", or "Inventor Read-only Mode
                // R" in read-only mode, under the roaming AppData\Autodesk folder.
                var invFolderName = "Inventor " + app.GetRelease();
                if (prj.Prj.UseReadOnlyMode == GTYesNo.Yes)
                    invFolderName = "Inventor Read-only Mode " +app.GetRelease();

                var invFolder = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    "Autodesk", invFolderName);

                var env = prj.SysEnv;

                // A Custom location takes ConfigPath as the folder; any other setting uses the
                // per-release folder above.
                _applOptionsXml = Path.Combine((prj.SysEnv.ConfigLocation == GTInvConfigFileLocation.Custom)
                    ? prj.SysEnv.ConfigPath
                    : invFolder, "UserApplicationOptions.xml");
                (prj as GTInventorProject).InvAppOptionsDestination = _applOptionsXml;

                _invCustomXml = Path.Combine((prj.SysEnv.UiLocation == GTInvConfigFileLocation.Custom)
                    ? prj.SysEnv.UiPath
                    : invFolder, "InventorCustomization.xml");
                (prj as GTInventorProject).InvCustomDestination = _invCustomXml;

                _prjFileLocation = prj.Prj.StartupFolder.IsEmpty()
                    ? app.AppDefinition.CommonInvFolder
                    : prj.Prj.StartupFolder;

                // Folders are created during validation so that the access checks and the later
                // enumeration find them.
                if (!GTFileUtil.DirectoryExists(_prjFileLocation)) Directory.CreateDirectory(_prjFileLocation);

                var defaultContentCenterDir = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    "Autodesk", prj.Prj.Version.GetDisplayNameAttribute(), "Content Center",
                    "Libraries");

                // An empty ContentCenterDir falls back to CommonApplicationData\Autodesk\<version
                // display name>\Content Center\Libraries.
                _contentCenterDir = prj.Prj.ContentCenterDir.IsEmpty()
                    ? defaultContentCenterDir
                    : prj.Prj.ContentCenterDir;

                if (!GTFileUtil.DirectoryExists(_contentCenterDir)) Directory.CreateDirectory(_contentCenterDir);

                // Access is checked only for items that will be deleted and already exist; a
                // failure aborts validation with ERR-4.
                if (env.DelApplConfig == GTYesNo.Yes && File.Exists(_applOptionsXml))
                    if (!_applOptionsXml.HasWriteAccessToFile(collector))
                        throw new GTValidationException(Err4, "Insufficient rights for file " + _applOptionsXml,
                            GTErrorObject.GTSeverity.Error);

                // Added even when the check above did not run.
                collector.Add("\t" + _applOptionsXml + " has rwx");

                if (env.DelCustomFile == GTYesNo.Yes && File.Exists(_invCustomXml))
                    if (!_invCustomXml.HasWriteAccessToFile(collector))
                        throw new GTValidationException(Err4, "Insufficient rights for file " + _invCustomXml,
                            GTErrorObject.GTSeverity.Error);

                collector.Add("\t" + _invCustomXml + " has rwx");

                if (env.DelPrjFile == GTYesNo.Yes && Directory.Exists(_prjFileLocation))
                    if (!_prjFileLocation.HasWriteAccessToFolder(collector))
                        throw new GTValidationException(Err4, "Insufficient rights for folder " + _prjFileLocation,
                            GTErrorObject.GTSeverity.Error);

                collector.Add("\t" + _prjFileLocation + " has rwx");

                if (env.DelContentCenterLibs == GTYesNo.Yes && Directory.Exists(_contentCenterDir))
                    if (!_contentCenterDir.HasWriteAccessToFolder(collector))
                        throw new GTValidationException(Err4,
                            "Insufficient rights for folder " + _contentCenterDir,
                            GTErrorObject.GTSeverity.Error);

                collector.Add("\t" + _contentCenterDir + " has rwx");
                collector.Add("\tFinished calculate inventor files");
                collector.Add("**********");
            }
            finally
            {
                // Messages are flushed whether validation passes or throws; after an exception the
                // closing lines are missing.
                JalleMexLogger.GetInstance().AddMessage(prj.Prj.ProjectId, JalleMexType.Inventor, collector);
            }
        }

        /// <summary>
        /// Deletes the top-level .idcl files except those matching the pattern and My Library.idcl.
        /// For example, AI1234_InventorParts.idcl and My Library.idcl are kept, and Custom.idcl is
        /// deleted.
        /// </summary>
        private void DoDeleteContentCenterLibs()
        {
            Logger.Info("Deleting Content Center libraries");

            // Case-sensitive match on names that start with AI, four digits and "_Inventor".
            var invContentCenterFiles = new Regex("^AI\\d{4}_Inventor");

            foreach (var ccFile in Directory.EnumerateFiles(_contentCenterDir, "*.idcl"))
            {
                var file = Path.GetFileName(ccFile);

                if (invContentCenterFiles.IsMatch(file) || file == "My Library.idcl")
                    continue;

                GTFileUtil.Delete(ccFile);
            }
        }

        private void DoDeletePrjFiles()
        {
            Logger.Info("Deleting project files (*.ipj)");

            // Searches only the folder itself, not its subfolders.
            foreach (var prjFile in Directory.EnumerateFiles(_prjFileLocation, "*.ipj")) GTFileUtil.Delete(prjFile);
        }

        private void DoDeleteXmlFile(string file)
        {
            Logger.Info("Deleting {0}", file);
            GTFileUtil.Delete(file);
        }
    }

    #endregion
}
