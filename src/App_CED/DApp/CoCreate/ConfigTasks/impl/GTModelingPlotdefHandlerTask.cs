/*
 * Deletes, backs up and copies a plotdefs file for a modeling project. OnValidate works out the
 * install path (install dir plus Annotation\win\plotdefs) and the source path (site dir, or else
 * corp dir, plus PowerX_Styles\plotdefs), and it checks write access when deletion is on.
 * OnBeforeDo and OnDo only read those fields, so OnValidate must run first on the same instance.
 * OnBeforeDo saves the installed file once as a ".CC" copy and deletes it when DelPlotDefs is Yes.
 * OnDo then copies the source into place, but only when WritePlotDefs is Yes, the source exists
 * and the target is absent.
 */
using Database.Model.Templates.System;
using GARDENOR.Core.DApp.CoCreate;
using GARDENOR.Shared.DApp;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.Logging;
using GARDENOR.Shared.Util;
using NLog;
using Shared.DApp;
using Shared.DApp.Generic;
using Shared.DB.Model;
using Shared.Extensions;
using Shared.Util;
using System;
using System.Collections.Concurrent;
using System.IO;

namespace App_CED.DApp.CoCreate.ConfigTasks.impl
{
    internal class GTModelingPlotdefHandlerTask : GTGenericModelingTask
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private const string Err4 = "ERR-4";
        private const string Plotdefs = "plotdefs";
        private const string PowerXStyles = "PowerX_Styles";

        private string _plotdefInstallPath;
        private string _plotdefSourcePath;
        private IGTCedSystemEnvs _sysEnv;

        public override void OnBeforeDo(IGTBasicProject<GTTblCedProjectDTO, IGTCedSystemEnvs, GTCedLicenseContext> prj, GTModelingApp app)
        {
            // Keeps the environment captured by OnValidate and falls back to the project's own
            // only when validation has not set it.
            _sysEnv ??= prj.SysEnv;

            // If OnValidate never ran, _plotdefInstallPath is null, File.Exists returns false and
            // the delete is skipped.
            if (_sysEnv.DelPlotDefs == Shared.Enums.ELROTRA.GTYesNo.Yes && File.Exists(_plotdefInstallPath))
            {
                var backupCC = _plotdefInstallPath + ".CC";
                // The backup is written only when none exists yet, so repeated runs keep the first
                // saved file and do not overwrite it with later ones.
                if (!File.Exists(backupCC))
                    GTFileUtil.Copy(_plotdefInstallPath, backupCC, true);

                Logger.Info("Deleting {0}", _plotdefInstallPath);
                GTFileUtil.Delete(_plotdefInstallPath, true, false);
            }
            else
            {
                Logger.Info("Skip deleting {0}", _plotdefInstallPath);
            }
        }

        public override void OnDo(IGTBasicProject<GTTblCedProjectDTO, IGTCedSystemEnvs, GTCedLicenseContext> prj, GTModelingApp app)
        {
            try
            {
                Logger.Info("{0}", new string('-', 68));
                prj.SendProgressDetail("Copy plotdefs");
                // Copying is a separate switch from DelPlotDefs, so a file can be deleted in
                // OnBeforeDo and never replaced.
                if (prj.SysEnv.WritePlotDefs != Shared.Enums.ELROTRA.GTYesNo.Yes)
                {
                    Logger.Info("Copy plotdefs disabled");
                    return;
                }
                Logger.Info("Copy plotdefs enabled");

                // An empty source path is what OnValidate produces when neither a site dir nor a
                // corp dir is set.
                if (_plotdefSourcePath.IsEmpty())
                {
                    Logger.Info("Skipping copy plotdefs. No corp or site directory specified.");
                    return;
                }

                if (!File.Exists(_plotdefSourcePath))
                {
                    Logger.Info("Skipping copy plotdefs. File {0} does not exist.", _plotdefSourcePath);
                    return;
                }

                // An existing target is never replaced here, so a copy only lands when OnBeforeDo
                // deleted the file or none was installed.
                if (File.Exists(_plotdefInstallPath))
                {
                    Logger.Info("Skipping copy plotdefs. File {0} does already exist.", _plotdefInstallPath);
                    return;
                }

                GTFileUtil.Copy(_plotdefSourcePath, _plotdefInstallPath, true);
                Logger.Info("Copy plotdefs from {0} to {1}", _plotdefSourcePath, _plotdefInstallPath);
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, so a failed copy does not stop the later tasks
                // or the process start.
                Logger.Error(e);
            }
            finally
            {
                Logger.Info("");
            }
        }

        public override void OnValidate(IGTBasicProject<GTTblCedProjectDTO, IGTCedSystemEnvs, GTCedLicenseContext> prj, GTModelingApp app)
        {
            // The bag is also handed to HasWriteAccessToFile to collect its debug lines, and the
            // entries are flushed to the project log in the finally block.
            var sbDebug = new ConcurrentBag<string>
            {
                new string('*', 10),
                "\tStart calculate plotdefs",
            };

            try
            {
                _sysEnv = prj.SysEnv;

                // A project install dir overrides the system one; for example "C:\Apps\X" gives
                // "C:\Apps\X\Annotation\win\plotdefs".
                var installDir = prj.Prj.InstallDir.IsEmpty() ? prj.SysEnv.InstallDir : prj.Prj.InstallDir;
                _plotdefInstallPath = Path.Combine(installDir, "Annotation", "win", Plotdefs);

                // A site dir takes precedence, and the corp dir is used only when no site dir is
                // set.
                if (prj.Prj.SiteDir.IsEmpty())
                {
                    // A relative corp directory is resolved against the apps folder. A rooted
                    // setting is used in its resolved form.
                    var corpDir = !prj.Prj.CorpDir.IsEmpty() && Path.IsPathRooted(app.ResolveSetting(prj.Prj.CorpDir))
                        ? app.ResolveSetting(prj.Prj.CorpDir)
                        : Path.Combine(GTAppUtil.GetAppsFolder("elements_direct"), prj.Prj.CorpDir ?? "");

                    // With no corp dir the source stays empty, and OnDo treats that as "skip
                    // copy".
                    _plotdefSourcePath = prj.Prj.CorpDir.IsEmpty()
                        ? string.Empty
                        : Path.Combine(corpDir, PowerXStyles, Plotdefs);
                }
                else
                {
                    // A site setting that resolves to a rooted path is used as resolved; otherwise
                    // the raw value is joined to the apps folder, e.g. "site1" becomes apps
                    // folder\site1\PowerX_Styles\plotdefs.
                    var siteDir = Path.IsPathRooted(app.ResolveSetting(prj.Prj.SiteDir))
                        ? app.ResolveSetting(prj.Prj.SiteDir)
                        : Path.Combine(GTAppUtil.GetAppsFolder("elements_direct"), prj.Prj.SiteDir);

                    _plotdefSourcePath = Path.Combine(siteDir, PowerXStyles, Plotdefs);
                }

                // The rights check applies only when deletion is on and the file exists, and it
                // then aborts validation with ERR-4.
                if (_sysEnv.DelPlotDefs == Shared.Enums.ELROTRA.GTYesNo.Yes && File.Exists(_plotdefInstallPath) &&
                    !GTFileUtil.HasWriteAccessToFile(_plotdefInstallPath, sbDebug))
                    throw new GTValidationException(Err4,
                        "Insufficient rights for file " + _plotdefInstallPath,
                        GTErrorObject.GTSeverity.Error);
                sbDebug.Add("\t" + _plotdefInstallPath + " has rwx");
                sbDebug.Add("\tFinished calculate plotdefs");
                sbDebug.Add(new string('*', 10));
            }
            finally
            {
                // Runs even when the validation exception is thrown, so the collected debug lines
                // are always logged.
                JalleMexLogger.GetInstance().AddMessage(prj.Prj.Id, JalleMexType.Modeling, sbDebug);
            }
        }
    }
}
