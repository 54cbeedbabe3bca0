/*
 * Checks and then writes a Creo config.sup file for a project. OnValidate reads the CopyConfigSup
 * switch into _isEnabled and chooses TargetConfigFile through SetTargetConfigFile. It then checks
 * write access on the target folder and runs SearchAndAnalyze over the project's "parametric"
 * folder. Its log lines are collected in a bag that is handed to JalleMexLogger on success and on
 * failure. OnBeforeDo and OnDo return at once unless that validation enabled the task, so
 * OnValidate must run before them. OnDo searches the config files again and writes the file only
 * when none exists yet at TargetConfigFile.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.Creo;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.Logging;
using NLog;
using Shared.DApp;
using Shared.DApp.Generic;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using Shared.Util;

// ReSharper disable once CheckNamespace
namespace GARDENOR.Core.DApp.Creo.ConfigTasks
{
    /// <summary>
    ///     Creo config appender
    /// </summary>
    internal class GTCreoConfigSupAppenderTask : GARDENOR.Shared.DApp.Creo.ConfigTasks.GTAbstractConfigAppender
    {
        /// <summary>
        /// Assigned only in OnValidate and false by default, so OnBeforeDo and OnDo do nothing
        /// until a validation has run with CopyConfigSup set to Yes.
        /// </summary>
        private bool _isEnabled;

     

        /// <summary>
        ///     Initializes a new instance of the <see cref="GTCreoConfigSupAppenderTask" /> class.
        /// </summary>
        public GTCreoConfigSupAppenderTask() : base(SearchFunction, SearchTagFunction)
        {
            
        }

        /// <summary>
        ///     Called when [before do].
        /// </summary>
        /// <param name="prj">The prj.</param>
        /// <param name="app">The GTCreoAppDto.</param>
        public override void OnBeforeDo(
            IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj, GTCreoApp app)
        {
            if (!_isEnabled) return;
            SearchExcludeFiles(prj);
        }

        /// <summary>
        ///     Called when [do].
        /// </summary>
        /// <param name="prj">The prj.</param>
        /// <param name="app">The GTCreoAppDto.</param>
        public override void OnDo(IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj,
            GTCreoApp app)
        {
            if (!_isEnabled) return;

            Logger.Info("{0}", new string('-', 68));
            Logger.Info("Start creating config.sup");
            // The same project "parametric" folder that OnValidate handed to SearchAndAnalyze.
            var path = GTAppUtil.GetProjectFolder(prj.Prj.TxtApplprojectdir, "parametric");
            SearchConfigFiles((GTCreoProject)prj, path);
            prj.SendProgressDetail("Creating config");
            // The switch is read again from the current settings, so a value changed to No after
            // validation still suppresses the write even though the search above has already run.
            if(prj.SysEnv.CopyConfigSup == GTYesNo.Yes)
            {
                Logger.Info("Copy config.sup enabled");
                // An existing file at TargetConfigFile is never overwritten. TargetConfigFile was
                // chosen by SetTargetConfigFile during OnValidate.
                if (!File.Exists(TargetConfigFile))
                {
                    Logger.Info("Writing config.sup");

                    WriteConfigFile(prj, app, false);
                }
                else
                {
                    Logger.Info("Skip copy config.sup to {0}, found already a config.sup {1}", Path.GetDirectoryName(TargetConfigFile),
                        TargetConfigFile);
                }
            }
            else
            {
                Logger.Info("Copy config.sup disabled");
            }

            Logger.Info("Finished creating config.sup");
            Logger.Info("");
        }

        /// <summary>
        ///     Called when [validate].
        /// </summary>
        /// <param name="prj">The prj.</param>
        /// <param name="app">The GTCreoAppDto.</param>
        public override void OnValidate(
            IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj, GTCreoApp app)
        {
            // A concurrent bag collects the log lines; the finally block below delivers them
            // whether validation passes or throws.
            var logMessages = new ConcurrentBag<string>
            {
                "**********",
                "\tStart calculate config.sup"
            };
            // This is the only place the enabled flag is set, which is why validation must precede
            // OnBeforeDo and OnDo.
            _isEnabled = prj.SysEnv.CopyConfigSup == GTYesNo.Yes;
            try
            {
                if (_isEnabled)
                {
                    logMessages.Add("Copy config.sup enabled");
                    // Must run before the access check, because that check reads the folder of the
                    // TargetConfigFile set here.
                    SetTargetConfigFile(prj, app, logMessages);
                    // Only the folder is checked, since the file itself may not exist yet. The
                    // throw sits inside the try, so the catch below turns it into an ERR-3
                    // exception whose message carries this text.
                    if (!GTFileUtil.HasWriteAccessToFolder(Path.GetDirectoryName(TargetConfigFile), logMessages))
                        throw new GTValidationException("ERR-4",
                            "Insufficient rights for file " + Path.GetDirectoryName(TargetConfigFile));
                    logMessages.Add("\t" + Path.GetDirectoryName(TargetConfigFile) + " has rwx");
                    var path = GTAppUtil.GetProjectFolder(prj.Prj.TxtApplprojectdir, "parametric");
                    logMessages.Add("\t\tLocation " + TargetConfigFile);

                    SearchAndAnalyze(prj, app, logMessages, path, false);
                }
                else
                {
                    logMessages.Add("Copy config.sup disabled");
                }
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
                // Every exception is logged and rethrown as ERR-3 with the original message
                // appended, so callers see one error code for any failure in this block.
                throw new GTValidationException("ERR-3",
                    "Error during config file handling " + exception.Message);
            }
            finally
            {
                logMessages.Add("\tFinished calculate config.sup");
                logMessages.Add("**********");
                // Runs on success and on failure alike, so the closing lines and any partial
                // results reach JalleMexLogger for this project id.
                JalleMexLogger.GetInstance().AddMessage(prj.Prj.IntProjectId, JalleMexType.Creo, logMessages);
            }
        }

        /// <summary>
        ///     Seaches the function.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="tagList">The tag list.</param>
        /// <returns>
        ///     <c>true</c> if [contains] [the specified x]; otherwise, <c>false</c> .
        /// </returns>
        private static bool SearchFunction(string x, CreoApp.DApp.Creo.GTTagList tagList)
        {
            return TypedSearchFunction(x, tagList, "sup");
        }

        /// <summary>
        ///     Searches the tag function.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <returns><c>true</c> if ConfigFile, <c>false</c> otherwise.</returns>
        private static bool SearchTagFunction(string x)
        {
            // Takes the text after the last backslash, or the whole string when there is none,
            // because LastIndexOf gives -1. That name must start with "config_" and the path must
            // end with ".sup". For example, "C:\cfg\config_std.sup" gives "config_std.sup" and
            // matches, while "C:\cfg\myconfig.sup" does not. Forward slashes are not treated as
            // separators.
            return x.Substring(x.LastIndexOf("\\", StringComparison.Ordinal) + 1).StartsWith("config_") && x.EndsWith(".sup");

        }

        /// <summary>
        ///     Sets the target config file.
        /// </summary>
        /// <param name="prj">The configuration.</param>
        /// <param name="app">The GTCreoAppDto.</param>
        /// <param name="logMessages">The log messages.</param>
        private void SetTargetConfigFile(IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj,
            GTCreoApp app, ConcurrentBag<string> logMessages)
        {
            // The alternative path is used only when UseAltPath is Yes and AltPath is non-empty;
            // every other case targets config.sup in the Creo text directory.
            if (prj.SysEnv.UseAltPath == GTYesNo.Yes && !prj.SysEnv.AltPath.IsEmpty())
            {
                if (app.AppDefinition.IsLowerThan("9.0.1.0"))
                {
                    logMessages.Add("\tAlternative path is not supported in this Creo version. Fallback to Creo text directory.");
                    logMessages.Add("\tTarget of config.sup: Creo Text");
                    TargetConfigFile = Path.Combine(app.AppDefinition.GetTextDir(), "config.sup");
                }
                else
                {
                    logMessages.Add("\tTarget of config.sup: Alternative path");
                    // Only the alternative path is passed through ResolveSetting; the
                    // text-directory paths are used as combined.
                    TargetConfigFile = app.ResolveSetting(Path.Combine(prj.SysEnv.AltPath, "config.sup"));
                }
            }
            else
            {
                logMessages.Add("\tTarget of config.sup: Creo Text");
                TargetConfigFile = Path.Combine(app.AppDefinition.GetTextDir(), "config.sup");
            }
        }
    }
}
