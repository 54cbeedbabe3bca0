/*
 * Builds the Creo config.pro for a project on top of GTAbstractConfigAppender, which receives a
 * config-file filter and a tag-file filter. OnValidate sets TargetConfigFile to the alternative
 * path, the user home, the Creo text folder or the start folder. It then clears the paged
 * selectable config.pro lists and runs SearchAndAnalyze, sending its messages to JalleMexLogger.
 * OnBeforeDo and OnDo read TargetConfigFile, so they rely on OnValidate having set it. OnDo writes
 * the file only when copying is enabled and no config.pro exists at the target yet.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.IO;
using Api.Enums.ELROTRA;
using CreoApp.DApp.Creo;
using GARDENOR.Shared.DApp.Creo.ConfigTasks;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.ViewModel;
using GARDENOR.Shared.Logging;
using Shared.DApp;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using Shared.Util;
using IGTCreoProject = Shared.DApp.Generic.IGTBasicProject<GARDENOR.Shared.DB.DTO.GTCreoProjectDto, Database.Model.Templates.System.IGTCreoSystemEnvs, GARDENOR.Shared.DApp.Creo.GTCreoLicenseContext>;

namespace GARDENOR.Core.DApp.Creo.ConfigTasks; 

internal class GTCreoConfigAppenderTask : GTAbstractConfigAppender {
    public GTCreoConfigAppenderTask() : base(SearchFunction, SearchTagFunction) { }

    public override void OnBeforeDo(IGTCreoProject prj, GTCreoApp app) {
        // Path.GetDirectoryName yields null for a root path or null input, which the condition
        // below checks before creating anything.
        string? targetDirectory = Path.GetDirectoryName(TargetConfigFile);

        // The target folder is created only when copying config.pro is enabled; a disabled copy
        // leaves the file system untouched here.
        if (prj.SysEnv.CopyConfigPro == GTYesNo.Yes && !GTFileUtil.DirectoryExists(targetDirectory) && targetDirectory != null)
            Directory.CreateDirectory(targetDirectory);

        SearchExcludeFiles(prj);
    }

    public override void OnDo(IGTCreoProject prj, GTCreoApp app) {
        Logger.Info("{0}", new string('-', 68));
        Logger.Info("Start creating config.pro");

        string projectDir = GTAppUtil.GetProjectFolder(prj.Prj.TxtApplprojectdir, "parametric");

        SearchConfigFiles((GTCreoProject)prj, projectDir);

        prj.SendProgressDetail("Creating config");

        if (prj.SysEnv.CopyConfigPro == GTYesNo.Yes) {
            Logger.Info("Copy config.pro enabled");

            // An existing config.pro at the target is never replaced; it is kept and only logged.
            if (!File.Exists(TargetConfigFile)) {
                Logger.Info("Writing config.pro");

                WriteConfigFile(prj, app, true);
            } else {
                Logger.Info("Skip copy config.pro to {0}, found already a config.pro {1}", Path.GetDirectoryName(TargetConfigFile), TargetConfigFile);
            }
        } else {
            Logger.Info("Copy config.pro disabled");
        }

        Logger.Info("Finished creating config.pro");
        Logger.Info("");
    }

    public override void OnValidate(IGTCreoProject prj, GTCreoApp app) {
        // The bag collects messages from this method and from the helpers it is passed to. The
        // finally block hands them to JalleMexLogger, so they are recorded even when validation
        // fails.
        ConcurrentBag<string?> logMessages = new() { "**********", "\tStart calculate config.pro" };

        try {
            // The alternative path is used only when it is enabled and non-empty; otherwise the
            // ConfigFileLocation setting decides the target.
            if (prj.SysEnv.UseAltPath == GTYesNo.Yes && !prj.SysEnv.AltPath.IsEmpty()) {
                // Don't use alt path if Creo version is smaller than 9.0.1.0, because it's not supported in this version
                // instead, it will use the target directory of the last selected option
                if (app.AppDefinition.IsLowerThan("9.0.1.0")) {
                    logMessages.Add("\tAlternative path is not supported in this Creo version. Fallback to last selected target directory.");
                    GetTargetConfigDir(prj, app, logMessages);
                }
                else {
                    logMessages.Add("\tTarget of config.pro: Alternative path");

                    // Every target path goes through ResolveSetting before it is stored in
                    // TargetConfigFile.
                    TargetConfigFile = app.ResolveSetting(Path.Combine(prj.SysEnv.AltPath, "config.pro"));
                }
            }
            else
                GetTargetConfigDir(prj, app, logMessages);

            string projectDir = GTAppUtil.GetProjectFolder(prj.Prj.TxtApplprojectdir, "parametric");
            
            logMessages.Add("\t\tLocation " + TargetConfigFile);

            // Each page collection is emptied before SearchAndAnalyze runs; null pages are
            // skipped.
            foreach (ObservableCollection<JalleMexOptionsInfo>? configProItem in ((GTCreoProject)prj).Model.SelectableConfigProsPaged) {
                configProItem?.Clear();
            }

            SearchAndAnalyze(prj, app, logMessages, projectDir, true);
        }
        catch (Exception ex) {
            // Any failure is logged and rethrown as a GTValidationException with code ERR-3 and
            // Error severity, keeping the original message text.
            Logger.Error(ex);
            throw new GTValidationException("ERR-3", "Error during config file handling " + ex.Message, GTErrorObject.GTSeverity.Error);
        }
        finally {
            logMessages.Add("\tFinished calculate config.pro");
            logMessages.Add("**********");
            JalleMexLogger.GetInstance().AddMessage(prj.Prj.IntProjectId, JalleMexType.Creo, logMessages);
        }
    }

    /// <summary>
    /// Usr maps to the user home and Txt to the Creo text folder. Any other value maps to the
    /// project's TxtProeUserDir, or to the process's current directory when that is null.
    /// </summary>
    private void GetTargetConfigDir(IGTCreoProject prj, GTCreoApp app, ConcurrentBag<string?> logMessages) {
        if (prj.SysEnv.ConfigFileLocation == GTConfigFileLocation.Usr) {
            logMessages.Add("\tTarget of config.pro: Userhome");

            TargetConfigFile = app.ResolveSetting(Path.Combine(GTAppUtil.GetUserHome(), "config.pro"));
        }
        else if (prj.SysEnv.ConfigFileLocation == GTConfigFileLocation.Txt) {
            logMessages.Add("\tTarget of config.pro: Creo Text");

            TargetConfigFile = app.ResolveSetting(Path.Combine(app.AppDefinition.GetTextDir(), "config.pro"));
        }
        else {
            logMessages.Add("\tTarget of config.pro: Start folder");

            TargetConfigFile = app.ResolveSetting(Path.Combine(prj.Prj.TxtProeUserDir ?? Environment.CurrentDirectory, "config.pro"));
        }
    }

    /// <summary>
    /// This delegates to TypedSearchFunction with the extension "pro".
    /// </summary>
    private static bool SearchFunction(string x, CreoApp.DApp.Creo.GTTagList tagList) => TypedSearchFunction(x, tagList, "pro");

    /// <summary>
    /// The file name is taken after the last backslash; with no backslash, LastIndexOf gives -1 and
    /// the whole string is used. For example, C:\cfg\config_std.pro gives config_std.pro, which
    /// starts with config_ and ends with .pro, so the result is true.
    /// </summary>
    private static bool SearchTagFunction(string x) => x.Substring(x.LastIndexOf("\\", StringComparison.Ordinal) + 1).StartsWith("config_") && x.EndsWith(".pro");
}
