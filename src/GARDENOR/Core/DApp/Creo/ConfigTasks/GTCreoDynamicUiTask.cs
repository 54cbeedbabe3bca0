/*
 * Collects every gt_*.ui file from a fixed series of folders and passes the list to Creo.
 * SearchAllFiles visits the standard folder and its PDM subfolder, then the unit folders in
 * reverse when units are used, then the project, user and user data folders, and finally
 * UserConfigDir when set. SearchFolder appends matches in that visiting order. OnDo joins the full
 * paths into the GT_UI_FILES setting, and GetConfigs returns the same paths as one inner list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.Creo;
using GARDENOR.Shared.DB.DTO;
using NLog;
using Shared.DApp.Generic;
using Shared.Extensions;
using Shared.Util;

// ReSharper disable once CheckNamespace
namespace GARDENOR.Core.DApp.Creo.ConfigTasks
{
    internal class GTCreoDynamicUiTask : GTGenericCreoTask
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private const string Searchmode = "PDM";

        public List<List<string>> GetConfigs(IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj)
        {
            var result = new List<List<string>>(1);
            var fileInfos = new List<FileInfo>();
            SearchAllFiles(prj, fileInfos);
            var files = new List<string>(fileInfos.Count);
            // The paths keep the folder visiting order of SearchAllFiles.
            files.AddRange(fileInfos.Select(fileInfo => fileInfo.FullName));
            result.Add(files);
            return result;
        }

        public override void OnDo(IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj,
            GTCreoApp app)
        {
            var arg = string.Empty;
            var fileInfos = new List<FileInfo>();
            SearchAllFiles(prj, fileInfos);
            // Each path is followed by ';'; for example, "a\gt_x.ui" and "b\gt_y.ui" become
            // "a\gt_x.ui;b\gt_y.ui;", and TrimEnd removes the final separator.
            arg = fileInfos.Aggregate(arg, (current, fileInfo) => current + (fileInfo.FullName + ";"));
            Logger.Debug("Set GT_UI_FILES " + arg.TrimEnd(';'));
            // With no files found, GT_UI_FILES is left unset rather than set empty.
            if (!arg.IsEmpty())
                app.SetEnvSetting("GT_UI_FILES", arg.TrimEnd(';'));
        }

        private static void SearchAllFiles(IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj,
            List<FileInfo> files)
        {
            //Standard folder
            var dirInfo = new DirectoryInfo(GTAppUtil.GetStandardFolder("parametric"));
            SearchFolder(dirInfo, files);
            //Pdm Standard folder
            var dirInfo1 = new DirectoryInfo(Path.Combine(GTAppUtil.GetStandardFolder("parametric"), Searchmode));
            SearchFolder(dirInfo1, files);
            if (GTGlobals.UseUnits())
            {
                // Unit folders reversed (special first)
                try
                {
                    // The unit folders are reversed so the last one listed comes first. An
                    // exception anywhere in this block is logged at debug level, and the remaining
                    // folders are still searched.
                    foreach (var directoryInfo in GTAppUtil.GetCurrentUnitFolders("parametric").Reverse()
                        .Select(unitFolder => new DirectoryInfo(unitFolder)))
                    {
                        SearchFolder(directoryInfo, files);
                    }

                    var dirInfo2 =
                        new DirectoryInfo(Path.Combine(GTAppUtil.GetStandardFolder("parametric"), Searchmode));
                    SearchFolder(dirInfo2, files);
                }
                catch (Exception e)
                {
                    Logger.Debug(e);
                }
            }

            //Project folder
            var dirInfo3 = new DirectoryInfo(GTAppUtil.GetProjectFolder(prj.Prj.TxtApplprojectdir, "parametric"));
            SearchFolder(dirInfo3, files);
            //Pdm project folder
            var dirInfo4 = new DirectoryInfo(Path.Combine(GTAppUtil.GetProjectFolder(prj.Prj.TxtApplprojectdir, "parametric"), Searchmode));
            SearchFolder(dirInfo4, files);
            //User folder
            var dirInfo5 = new DirectoryInfo(GTAppUtil.GetCurrentUserFolder("parametric"));
            SearchFolder(dirInfo5, files);

            //Pdm User folder
            var dirInfo6 = new DirectoryInfo(Path.Combine(GTAppUtil.GetCurrentUserFolder("parametric"), Searchmode));
            SearchFolder(dirInfo6, files);
            //UserData folder
            var dirInfo7 = new DirectoryInfo(GTAppUtil.GetUserData());
            SearchFolder(dirInfo7, files);

            //UserConfig folder
            if (prj.SysEnv.UserConfigDir.IsEmpty()) return;
            var dirInfo8 = new DirectoryInfo(prj.SysEnv.UserConfigDir);
            SearchFolder(dirInfo8, files);
        }

        private static void SearchFolder(DirectoryInfo dirInfo, List<FileInfo> fileInfos)
        {
            // Missing folders are skipped without error, so any folder in the list may be absent.
            if (!GTFileUtil.DirectoryExists(dirInfo.FullName)) return;
            // GetFiles with only a pattern searches the top directory only, so subfolders such as
            // PDM are reached only through their explicit entries in SearchAllFiles.
            var files = dirInfo.GetFiles("gt_*.ui");
            foreach (var file in files)
            {
                Logger.Info("Found ui file " + file.FullName + " in " + dirInfo.Name);
            }

            fileInfos.AddRange(files);
        }
    }
}
