/*
 * Writes the gardenor.psf start key for the Creo app. OnValidate only records whether the
 * execution directory is writable and never stops the start. OnDo writes through WritePsfFile,
 * which passes the target path to the app definition, and retries exactly once in the fallback
 * location when the first write throws.
 */
using System;
using System.Collections.Concurrent;
using System.IO;

using GARDENOR.Shared.DApp.Creo;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.Logging;

using Database.Model.Templates.System;

using NLog;

using Shared.DApp;
using Shared.DApp.Generic;
using Shared.Util;

namespace GARDENOR.Core.DApp.Creo.ConfigTasks
{
    /// <summary>
    /// Writes gardenor.psf into the execution dir. If that fails, it writes to the per-user
    /// VirtualStore mirror of that dir instead.
    /// </summary>
    internal class GTPsfFileHandlerTask : GTGenericCreoTask
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Both the first attempt and the fallback catch every exception, so a write error never
        /// escapes OnDo, and the finally lines are logged in every case.
        /// </summary>
        public override void OnDo(IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj, GTCreoApp app)
        {
            prj.SendProgressDetail("Copy startkey");
            Logger.Info("{0}", new string('-', 68));
            Logger.Info("Copy startkey");

            try
            {
                try
                {
                    string gardenorPsf = Path.Combine(app.AppDefinition.GetExecutionDir(), "gardenor.psf");
                    WritePsfFile(app, gardenorPsf);
                }
                catch
                {
                    try
                    {
                        // Drops the first three characters, the drive root. Example: C:\Program
                        // Files\Creo\bin becomes <LocalApplicationData>\VirtualStore\Program
                        // Files\Creo\bin.
                        string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "VirtualStore",
                            app.AppDefinition.GetExecutionDir()
                               .Substring(3));

                        // The mirror folder may not exist yet for this user, so it is created
                        // before the write.
                        if (!GTFileUtil.DirectoryExists(dir))
                        {
                            Directory.CreateDirectory(dir);
                        }

                        string gardenorPsf = Path.Combine(dir, "gardenor.psf");
                        WritePsfFile(app, gardenorPsf);
                    }
                    catch (Exception ex)
                    {
                        // A failure of the fallback too is only logged, and the start goes on
                        // without gardenor.psf.
                        Logger.Error(ex);
                    }
                }
            }
            finally
            {
                Logger.Info("");
                Logger.Info("Finished copy startkey");
            }
        }

        /// <summary>
        /// A missing write right only adds a warning, because OnDo falls back to VirtualStore. The
        /// following lines are added either way, and the bag reaches JalleMexLogger even if the
        /// access check throws.
        /// </summary>
        public override void OnValidate(IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj, GTCreoApp app)
        {
            var logMessages = new ConcurrentBag<string>
                              {
                                  "**********",
                                  "\tChecking write access " + app.AppDefinition.GetExecutionDir()
                              };

            try
            {
                if (!GTFileUtil.HasWriteAccessToFolder(app.AppDefinition.GetExecutionDir(), logMessages))
                    logMessages.Add("\tWarn: Can not write gardenor.psf to " + app.AppDefinition.GetExecutionDir() + ". Using VirtualStore instead.");
                logMessages.Add("\tUser has write access");
                logMessages.Add("\tFinished checking write access");
                logMessages.Add("**********");
            }
            finally
            {
                JalleMexLogger.GetInstance().AddMessage(prj.Prj.IntProjectId, GARDENOR.Shared.DApp.Generic.JalleMexType.Creo, logMessages);
            }
        }

        /// <summary>
        /// All psf content comes from app.AppDefinition.WritePsfKey; this method only logs the
        /// target path first.
        /// </summary>
        private static void WritePsfFile(GTCreoApp app, string gardenorPsf)
        {
            Logger.Info("Writing psf file to {0}", gardenorPsf);
            app.AppDefinition.WritePsfKey(app, gardenorPsf);
        }
    }
}
