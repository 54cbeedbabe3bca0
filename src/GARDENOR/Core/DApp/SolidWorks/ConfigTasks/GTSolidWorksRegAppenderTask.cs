/*
 * Builds one merged SolidWorks config.sldreg in the temp folder from layered .sldreg files, and
 * records those files in the project's view models. OnValidate sets the target path, finds the
 * files in the global, project, unit, user and PDM folders, and analyzes each one for choose keys
 * and add-in startup entries. OnBeforeDo creates the target folder and loads the exclude.txt
 * prefixes. When CopySldReg is Yes, OnDo searches again, deletes the old target and writes each
 * file that is not disabled into it in a fixed layer order. The file lists, tag list, exclude list
 * and target path are fields shared across these calls, so OnValidate must set _targetConfigFile
 * before OnBeforeDo and OnDo use it.
 */
using System;
using Ganss.Text;
using System.IO;
using System.Linq;
using CreoApp.DApp.Creo;
using GARDENOR.Shared.DApp.Generic.ConfigTasks;
using GARDENOR.Shared.DApp.Creo;
using GARDENOR.Shared.DApp.SolidWorks;
using NLog;
using Shared;
using Shared.DApp;
using Shared.DApp.Generic;
using Shared.Enums.ELROTRA;
using System.Collections.Concurrent;
using System.Collections.Generic;
using 	System.Text;
using System.Text.RegularExpressions;
using App_SolidWorks.DApp.SolidWorks.Enums;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.ViewModel;
using GARDENOR.Shared.Logging;
using Shared.Enums;
using Shared.Extensions;
using Shared.Util;

namespace GARDENOR.Core.DApp.SolidWorks.ConfigTasks
{
    internal class GTSolidWorksRegAppenderTask : GTGenericSolidWorksTask
    {
        #region private members

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Line prefixes read from exclude.txt files; AppendConfigs comments out any line that the
        /// StartsWith extension matches against them. Entries are only ever added, so each
        /// SearchExcludeFiles call adds to what earlier calls read.
        /// </summary>
        private readonly List<string> _excludeList = new List<string>();

        /// <summary>
        /// Files from every current unit folder. The field is readonly, so SearchConfigFiles clears
        /// and refills it instead of replacing it, as it also does for _unitPdmConfigFiles.
        /// </summary>
        private readonly List<string> _unitConfigFiles = new List<string>();

        private readonly List<string> _unitPdmConfigFiles = new List<string>();

        /// <summary>
        /// The remaining lists are replaced on each SearchConfigFiles run: the PDM ones only when
        /// the project has Pdm set to Yes, and the user ones only when GTGlobals.HasAdvExtLic is
        /// true.
        /// </summary>
        private List<string> _globalConfigFiles = new List<string>();

        private List<string> _pdmFiles = new List<string>();

        /// <summary>
        /// Resolved UserConfigDir combined with UserConfigSldreg, set in SearchAndAnalyze. If it
        /// stays empty, File.Exists returns false and WriteConfigFile skips the private file.
        /// </summary>
        private string _privateConfigFile = string.Empty;

        private List<string> _prjPdmFiles = new List<string>();

        private List<string> _projectConfigFiles = new List<string>();

        /// <summary>
        /// Resolved temp-folder path of the merged config.sldreg, set only in OnValidate. While it
        /// is null, WriteConfigFile logs and writes nothing.
        /// </summary>
        private string _targetConfigFile;

        private List<string> _userConfigFiles = new List<string>();

        private List<string> _userPdmConfigFiles = new List<string>();

        /// <summary>
        /// Name of the subfolder that holds PDM-only config and exclude files next to the normal
        /// ones.
        /// </summary>
        private const string Pdm = "PDM";

        /// <summary>
        /// Takes the text from the match up to the next newline, or to the end of the text when
        /// there is none. After trimming it drops the first 52 characters, then any trailing ']'
        /// and spaces, and registers the rest as an add-in toolkit for this file. A trimmed text
        /// shorter than 52 characters throws, and the caller logs that match and goes on.
        /// </summary>
        private static void AddAddInEntry(string reg, string regEntry, WordMatch value, GTSolidWorksApp app)
        {
            // IndexOf returns -1 when no newline follows, which makes this negative and selects
            // the end-of-text branch.
            var startAddIn = regEntry.IndexOf('\n', value.Index) - value.Index;
            string addInEntryBase;
            if(startAddIn > 0)
                addInEntryBase = regEntry.Substring(value.Index, regEntry.IndexOf('\n', value.Index) - value.Index);
            else
            {
                addInEntryBase = regEntry.Substring(value.Index);
            }
            string addInEntry = addInEntryBase.Trim().Substring(52).TrimEnd(']').Trim();
            app.AddInInfoModel.AddToolkit(reg, addInEntry, true);
        }

        /// <summary>
        /// An empty list only adds a log line, and only when the gardenor:debug command argument is
        /// present. Otherwise each file is analyzed in list order under the given config type.
        /// </summary>
        private void AnalyzeConfigFile(IReadOnlyCollection<string> fileList, GTSolidWorksApp app,
                                                   GTConfigProType type, ConcurrentBag<string> logMessages,
                                                   IGTBasicProject<Database.Model.Templates.System.IGTSwxProject, Database.Model.Templates.System.IGTSwxSystemEnvs, GARDENOR.Shared.DApp.SolidWorks.GTSolidWorksLicenseContext> prj)
        {
            if (0 == fileList.Count)
            {
                if (GTGlobals.CmdArgs.ContainsKey("gardenor:debug"))
                    logMessages.Add("No " + type.ToString().ToLower() + " config.sldreg found.");
                return;
            }
            foreach (var reg in fileList)
            {
                var fileInfo = new FileInfo(reg);
                AnalyzeNewOrChangedSldregFile(app, prj, reg, fileInfo, type);
            }
        }

        /// <summary>
        /// Registers one .sldreg file with the app's view models, merges its choose keys into the
        /// project, and records every add-in startup key it contains. A file the app already has in
        /// its info model for this path, file info and type is skipped entirely.
        /// </summary>
        private void AnalyzeNewOrChangedSldregFile(
            GTSolidWorksApp app, IGTBasicProject<Database.Model.Templates.System.IGTSwxProject, Database.Model.Templates.System.IGTSwxSystemEnvs, GARDENOR.Shared.DApp.SolidWorks.GTSolidWorksLicenseContext> prj, string reg, FileInfo fileInfo,
            GTConfigProType type)
        {
            // Test is the file is already present in the model
            if (app.FindInfoModel(reg, fileInfo, type) != null)
                return;

            // These lines feed the options and the view-model content; the add-in scan below reads
            // the file again with File.ReadAllLines.
            var lines = GTFileUtil.ReadNonBlocking(reg);

            // Options are parsed with ';' as the comment prefix. They decide below whether choose
            // keys are collected and whether the file becomes selectable.
            var options = JalleMexOptionsBuilderUtil.SearchForProjectOptions(lines, ";", "", Array.Empty<string>());

            // AddToConfigViewModel may return null; the content and found-count calls are then
            // skipped through the null-conditional operator.
            var viewModel = app.AddToConfigViewModel(prj, type, reg, options);
            viewModel?.AddFileContent(lines);

            if (options.HasChooseKeys)
            {
                // Only lines that mention gardenor_choose are matched. They are joined with
                // newlines, and since '.' does not match a newline, one expression cannot span two
                // lines.
                var chooseKeyLines = string.Join("\n", lines.Where(x => x.Contains("gardenor_choose")));

                var regex = new Regex(@"gardenor_choose\{(.*)\|\|(.*)\|\|(.*)\}");

                var mathes = regex.Matches(chooseKeyLines);

                // Group 1 of gardenor_choose{key||enabled||disabled} is the key; duplicates in one
                // file are merged.
                var keys = mathes.Cast<Match>().Select(m => m.Groups[1].Value).Distinct().ToList();

                foreach (var key in keys)
                {
                    // Each key is shared across files. An existing entry gains this file once, and
                    // a new key creates an entry seeded with this file and the options' Position.
                    var project =
                        prj.ProjectChooseKeys.FirstOrDefault(x => x.ChooseKey == key);

                    if (project != null)
                    {
                        if (!project.Files.Contains(viewModel))
                            project.AddFile(viewModel);
                    }
                    else
                        prj.ProjectChooseKeys.Add(new JalleMexOptionsInfo(prj, key, viewModel, options.Position));
                }
            }

            // Comment lines are dropped before the scan, so a commented-out add-in key is not
            // recorded. Lines are trimmed and joined with '\n', which AddAddInEntry uses to find
            // where an entry ends.
            var regEntry = string.Join("\n", File.ReadAllLines(reg).Select(x => x.Trim()).Where(x => !x.StartsWith(";")));

            // Ganss.Text's Contains with a case-insensitive comparer yields one match, with its
            // index, for each occurrence of the add-in startup key path.
            var matches = regEntry.Contains(CharComparer.OrdinalIgnoreCase,
                @"HKEY_CURRENT_USER\SOFTWARE\SolidWorks\AddInsStartup\");

            foreach (var value in matches)
            {
                // Each match is handled on its own, so a malformed entry is logged without
                // stopping the rest. AddFound runs before parsing, so an occurrence is counted
                // even when parsing then fails.
                try
                {
                    viewModel?.AddFound();
                    
                    AddAddInEntry(reg, regEntry, value, app);
                }
                catch (Exception e)
                {
                    Logger.Error(e);
                }
            }

            // The selectable and choose-key lists are updated only after the file is fully
            // processed. The cast throws InvalidCastException if prj is not a GTSolidWorksProject.
            if (options.IsSelectable) ((GTSolidWorksProject) prj).Model.AddToSelectableConfigViewModel(viewModel);
            if (options.HasChooseKeys)
                ((GTSolidWorksProject) prj).Model.AddToSelectableChooseKeys(prj.ProjectChooseKeys);
        }

        /// <summary>
        /// Copies each file of one layer into the merged output line by line, under a '; --- path
        /// ---' header. Along the way it comments out excluded lines, rewrites other release names,
        /// resolves choose keys and settings, and ends each file with a bare LF.
        /// </summary>
        private void AppendConfigs(IReadOnlyCollection<string> fileList, GTConfigProType type, GTSolidWorksApp app,
            Stream output, TextWriter s, IGTGenericProject prj)
        {
            if (fileList == null)
                return;
            foreach (var filePath in fileList)
            {
                if (filePath == null)
                    continue;

                var projectOptionsInfo = app.GetCproViewModelForConfigFile(type, filePath);

                // With no view model, ?. yields null, and null == false is false, so only an
                // explicit EnabledConfig of false skips the file.
                if (projectOptionsInfo?.EnabledConfig == false)
                {
                    Logger.Info("Config disabled by user {0}", filePath);
                    continue;
                }

                Logger.Info("Appending {0} to {1}", filePath, _targetConfigFile);
                // The detected encoding is used to read the file and, below, to convert each line
                // to UTF-8 text for the writer.
                var encoding = GetFileTextFromUtf8WithoutBomOrAnsiEncoding(filePath);
                using (var sr = new StreamReader(filePath, encoding))
                {
                    s.WriteLine($"; --------------- {filePath} ---------------");

                    var regex = new Regex(@"gardenor_choose\{(.*)\|\|(.*)\|\|(.*)\}");

                    string fileLine;

                    while ((fileLine = sr.ReadLine()) != null)
                    {
                        var text = fileLine;
                        // An excluded line stays in the output as a ';' comment, so its text is
                        // still visible in the merged file.
                        if (fileLine.Trim().StartsWith(_excludeList)) text = "; " + fileLine;

                        // Each line is encoded with the file's encoding, converted to UTF-8 bytes
                        // and decoded again, giving the string that the UTF-8 writer emits.
                        var bytes = encoding.GetBytes(text);
                        var utf8Bytes = Encoding.Convert(encoding, Encoding.UTF8, bytes);

                        var utfString = Encoding.UTF8.GetString(utf8Bytes);

                        if (utfString.Contains(@"\SOLIDWORKS ")) // Some paths need to change version
                        {
                            // GetRelease supplies the release text, which is also tested against
                            // each display name below.
                            var prjRelease = app.GetRelease();
                            var list = ((GTSolidWorksVersion[])Enum.GetValues(typeof(GTSolidWorksVersion)))
                                .Select(x => x.GetDisplayNameAttribute()).Where(x => x.StartsWith("SOLIDWORKS "));
                            // temp keeps the unreplaced line, so each version test checks the
                            // original text rather than a line an earlier replacement has already
                            // changed.
                            var temp = utfString;
                            // Every release name other than the project's release is rewritten to
                            // the project's release, e.g. a path naming another release becomes
                            // "SOLIDWORKS " plus the release from GetRelease.
                            foreach (var version in list.Where(version => !version.Contains(prjRelease) && temp.Contains(version)))
                            {
                                utfString = utfString.Replace(version, "SOLIDWORKS " + prjRelease);
                            }
                        }

                        if (projectOptionsInfo?.HasChooseKeys == true && utfString.Contains("gardenor_choose"))
                        {
                            // Only the first gardenor_choose{key||enabled||disabled} on the line
                            // is replaced. The enabled text is used only when a choose key with
                            // that exact name exists and is enabled; an unknown key falls back to
                            // the disabled text.
                            var rgx = regex.Match(utfString);
                            var groups = rgx.Groups;
                            // groups[0] is the whole expression. When the match fails, all group
                            // values are empty and rgx.Success prevents any replacement.
                            var replace = groups[0].Value;
                            var replacewith = prj.ProjectChooseKeys.FirstOrDefault(x => string.Equals(x.ChooseKey, groups[1].Value))?.EnabledConfig == true
                                ? groups[2].Value
                                : groups[3].Value;
                            if (rgx.Success) utfString = utfString.Replace(replace, replacewith);
                        }

                        // Settings are resolved after all text substitutions. TryResolveSetting
                        // also escapes backslashes on every line that is not a section header.
                        s.WriteLine(TryResolveSetting(utfString, app));
                    }
                    // AutoFlush has already pushed the file's last line to output, so this raw LF
                    // lands after it and leaves an empty line between files.
                    output.WriteByte(10);
                }
            }
        }

        /// <summary>
        /// Checks the dot-separated parts of a file name after the first one. The last part must
        /// equal fileType, and every part in between must be an enabled tag. For example,
        /// config.pdm.sldreg gives [pdm, sldreg] and matches only while tag pdm is enabled. A name
        /// with no dot leaves nothing, so Last throws, and TypedSearchFunction turns that into
        /// false.
        /// </summary>
        private static bool ContainsAppendix(string path, string fileType, GTTagList tagList)
        {
            var split = path.Split('.').Skip(1).ToArray();

            // every config.xxx 
            if (split.Length == 1 && string.Equals(split[0], fileType, StringComparison.OrdinalIgnoreCase))
                return true;

            return string.Equals(split.Last(), fileType, StringComparison.OrdinalIgnoreCase) &&
                   split.Take(split.Count() - 1).All(tagList.IsEnabled);
        }

        /// <summary>
        /// Returns UTF8 when the whole file decodes as strict UTF-8, and Encoding.Default
        /// otherwise, so an ASCII-only file counts as UTF-8.
        /// </summary>
        private static Encoding GetFileTextFromUtf8WithoutBomOrAnsiEncoding(string inputFileName)
        {
            var sb = new StringBuilder();
            var data = File.ReadAllBytes(inputFileName);

            var decoder = Encoding.UTF8.GetDecoder();
            // Setting last bool to true for final chunk of data
            // Throws DecoderFallbackException if wrong decoded byte[]
            decoder.Fallback = new DecoderExceptionFallback();
            try
            {
                // flush set to true treats the data as the final chunk, so a truncated multi-byte
                // sequence at the end also throws instead of being held back.
                var charCount = decoder.GetCharCount(data, 0, data.Length, true);
                var characters = new char[charCount];

                decoder.GetChars(data, 0, data.Length, characters, 0);
                Array.ForEach(characters, c => sb.Append(c));
                return Encoding.UTF8; // used for StreamReader if success
            }
            catch (DecoderFallbackException)
            {
                return Encoding.Default; // used for StreamReader if Exception
            }
        }

        /// <summary>
        /// Adds each trimmed, non-empty line of dir's exclude.txt that does not begin with '!'. A
        /// missing file adds nothing, and any read error is ignored.
        /// </summary>
        private void ReadExcludeFile(string dir)
        {
            string path = Path.Combine(dir, "exclude.txt");
            try
            {
                // files with "!" are not used 
                if (File.Exists(path))
                    _excludeList.AddRange(File.ReadAllLines(path).Select(x => x.Trim())
                        .Where(x => !x.IsEmpty() && !x.StartsWith("!")).ToList());
            }
            catch
            {
            }
        }

        /// <summary>
        /// Refreshes every file list, then analyzes them in order: global, the PDM lists when Pdm
        /// is Yes, project, then unit and user folders where enabled, and finally the private file.
        /// A missing project dir skips all of this and logs an error, but the write-access check on
        /// the target still runs.
        /// </summary>
        private void SearchAndAnalyze(IGTBasicProject<Database.Model.Templates.System.IGTSwxProject, Database.Model.Templates.System.IGTSwxSystemEnvs, GARDENOR.Shared.DApp.SolidWorks.GTSolidWorksLicenseContext> prj,
            GTSolidWorksApp app, ConcurrentBag<string> logMessages,
            string projectDir)
        {
            if (GTFileUtil.DirectoryExists(projectDir))
            {
                SearchConfigFiles((GTSolidWorksProject) prj, projectDir);

                AnalyzeConfigFile(_globalConfigFiles, app, GTConfigProType.Global, logMessages, prj);
                if (prj.Prj.Pdm == GTYesNo.Yes)
                {
                    AnalyzeConfigFile(_pdmFiles, app, GTConfigProType.Searchmode, logMessages, prj);
                    AnalyzeConfigFile(_prjPdmFiles, app, GTConfigProType.ProjectSearchmode, logMessages, prj);
                    if (GTGlobals.UseUnits())
                        AnalyzeConfigFile(_unitPdmConfigFiles, app, GTConfigProType.UnitSearchmode, logMessages, prj);
                    if (GTGlobals.HasAdvExtLic)
                        AnalyzeConfigFile(_userPdmConfigFiles, app, GTConfigProType.UserSearchmode, logMessages, prj);
                }

                AnalyzeConfigFile(_projectConfigFiles, app, GTConfigProType.Project, logMessages, prj);
                if (GTGlobals.UseUnits())
                    AnalyzeConfigFile(_unitConfigFiles, app, GTConfigProType.Unit, logMessages, prj);
                if (GTGlobals.HasAdvExtLic)
                    AnalyzeConfigFile(_userConfigFiles, app, GTConfigProType.UserFolder, logMessages, prj);

                //Search for private file
                _privateConfigFile = Path.Combine(app.ResolveSetting(prj.SysEnv.UserConfigDir ?? string.Empty),
                    app.ResolveSetting(prj.SysEnv.UserConfigSldreg ?? string.Empty));

                if (!_privateConfigFile.IsEmpty() && File.Exists(_privateConfigFile))
                {
                    var privateList = new List<string>(1) { _privateConfigFile };
                    AnalyzeConfigFile(privateList, app, GTConfigProType.User, logMessages, prj);
                }
            }
            else
            {
                logMessages.Add($"\tERROR: Project dir {projectDir} not found");
            }

            GTFileUtil.HasWriteAccessToFile(_targetConfigFile, logMessages);
        }

        /// <summary>
        /// Fills the list fields from the standard, project, unit and user folders. Each search can
        /// add tags to prj.TagList, so tags found in one folder stay in that shared list for every
        /// later search, including the repeat run in OnDo.
        /// </summary>
        private void SearchConfigFiles(GTSolidWorksProject prj, string projectDir)
        {
            _globalConfigFiles = SearchConfigFiles(GTAppUtil.GetStandardFolder("solid_works"), prj.TagList);
            if (prj.Prj.Pdm == GTYesNo.Yes)
            {
                _pdmFiles = SearchConfigFiles(Path.Combine(GTAppUtil.GetStandardFolder("solid_works"), Pdm),
                    prj.TagList);
                _prjPdmFiles = SearchConfigFiles(Path.Combine(projectDir, Pdm), prj.TagList);
                if (GTGlobals.UseUnits())
                {
                    _unitPdmConfigFiles.Clear();
                    // The unit PDM list is cleared and then collects the PDM files of every
                    // current unit folder, in the order the folders are returned.
                    foreach (var unitProjectDir in GTAppUtil.GetCurrentUnitFolders("solid_works"))
                    {
                        _unitPdmConfigFiles.AddRange(SearchConfigFiles(Path.Combine(unitProjectDir, Pdm), prj.TagList));
                    }
                }

                if (GTGlobals.HasAdvExtLic)
                    _userPdmConfigFiles =
                        SearchConfigFiles(Path.Combine(GTAppUtil.GetCurrentUserFolder("solid_works"), Pdm),
                            prj.TagList);
            }

            if (GTGlobals.UseUnits())
            {
                _unitConfigFiles.Clear();
                foreach (var unitProjectDir in GTAppUtil.GetCurrentUnitFolders("solid_works"))
                {
                    _unitConfigFiles.AddRange(SearchConfigFiles(unitProjectDir, prj.TagList));
                }
            }

            if (GTGlobals.HasAdvExtLic)
                _userConfigFiles =
                    SearchConfigFiles(GTAppUtil.GetCurrentUserFolder("solid_works"),
                        prj.TagList);

            _projectConfigFiles = SearchConfigFiles(projectDir, prj.TagList);
        }

        /// <summary>
        /// Makes two passes over dir. First, each config_*.sldreg name adds its middle dot parts as
        /// tags; for example, config_a.x.sldreg adds x unless it is already listed. Then every file
        /// that TypedSearchFunction accepts against the extended list is returned, sorted by file
        /// name. Any error, such as a missing dir, yields an empty list.
        /// </summary>
        private List<string> SearchConfigFiles(string dir, GTTagList tagList)
        {
            try
            {
                var tagTest = Directory.EnumerateFiles(dir).Where(x => SearchTagFunction(Path.GetFileName(x)) && Path.GetFileName(x).Split('.').Length > 1)
                    .SelectMany(x => x.Substring(x.LastIndexOf("\\", StringComparison.Ordinal) + 1).Split('.').Skip(1)).ToList();
                // Only tags not yet in the list survive; the extension part is dropped on the next
                // line.
                tagTest.RemoveAll(tagList.Contains);
                tagTest.RemoveAll(x => string.Equals(x, "sldreg", StringComparison.OrdinalIgnoreCase)); //EXtension!
                
                tagList.AddRange(tagTest);

                // Sorting uses the file name alone, so the append order within a folder follows
                // the names, not the enumeration order.
                var configFiles = new List<string>(Directory.EnumerateFiles(dir)
                    .Where(x => SearchFunction(x, tagList))
                    .OrderBy(x => x.Substring(x.LastIndexOf("\\", StringComparison.Ordinal) + 1)));
                return configFiles;
            }
            catch
            {
                return new List<string>(0);
            }
        }

        /// <summary>
        /// Reads exclude.txt from the standard and project solid_works folders, and from their PDM
        /// subfolders when the project uses PDM. All prefixes go into the one shared _excludeList.
        /// </summary>
        private void SearchExcludeFiles(IGTBasicProject<Database.Model.Templates.System.IGTSwxProject, Database.Model.Templates.System.IGTSwxSystemEnvs, GARDENOR.Shared.DApp.SolidWorks.GTSolidWorksLicenseContext> prj)
        {
            var projectDir = GTAppUtil.GetProjectFolder(prj.Prj.ProjectDir, "solid_works");
            var globalDir = GTAppUtil.GetStandardFolder("solid_works");

            ReadExcludeFile(globalDir);
            ReadExcludeFile(projectDir);

            if (prj.Prj.Pdm != GTYesNo.Yes)
                return;

            var projectPdmDir = Path.Combine(projectDir, Pdm);
            var globalPdmDir = Path.Combine(globalDir, Pdm);

            ReadExcludeFile(projectPdmDir);
            ReadExcludeFile(globalPdmDir);
        }

        private static bool SearchFunction(string x, GTTagList tagList)
        {
            return TypedSearchFunction(x, tagList, "sldreg");
        }

        /// <summary>
        /// True for a name starting with 'config_' whose path ends with '.sldreg'; only such files
        /// contribute new tags.
        /// </summary>
        private static bool SearchTagFunction(string x)
        {
            return x.Substring(x.LastIndexOf("\\", StringComparison.Ordinal) + 1).StartsWith("config_") && x.EndsWith(".sldreg");
        }

        /// <summary>
        /// Lines starting with '[' are only resolved. Other lines are resolved, then each '\\' is
        /// collapsed to '\' and each '\' is doubled, so escaped and unescaped paths end up the
        /// same: C:\\a\b becomes C:\a\b and then C:\\a\\b.
        /// </summary>
        private static string TryResolveSetting(string utf8L, GTSolidWorksApp app)
        {
            return utf8L.StartsWith("[") ? app.ResolveSetting(utf8L) : app.ResolveSetting(utf8L).Replace(@"\\", @"\").Replace(@"\", @"\\");
        }

        /// <summary>
        /// Accepts a file whose name starts, case-insensitively, with config, UG_ plus the user
        /// group name plus _config, U_ plus the user name plus _config, CG_ plus the computer group
        /// name plus _config, or C_ plus the machine name plus _config, and whose dot parts pass
        /// ContainsAppendix for fileType. Any exception gives false.
        /// </summary>
        private static bool TypedSearchFunction(string path, GTTagList tagList, string fileType)
        {
            try
            {
                var file = Path.GetFileName(path);

                if (file.StartsWith("config", StringComparison.OrdinalIgnoreCase) &&
                    ContainsAppendix(file, fileType, tagList))
                    return true;

                if (file.StartsWith("UG_" + GTGlobals.UserGroupName + "_config", StringComparison.OrdinalIgnoreCase)
                    && ContainsAppendix(file, fileType, tagList))
                    return true;

                if (file.StartsWith("U_" + GTAppUtil.GetUserName() + "_config", StringComparison.OrdinalIgnoreCase)
                    && ContainsAppendix(file, fileType, tagList))
                    return true;

                if (file.StartsWith("CG_" + GTGlobals.ComputerGroupName + "_config", StringComparison.OrdinalIgnoreCase)
                    && ContainsAppendix(file, fileType, tagList))
                    return true;

                return file.StartsWith("C_" + System.Environment.MachineName + "_config",
                           StringComparison.OrdinalIgnoreCase) && ContainsAppendix(file, fileType, tagList);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Writes the header line, then each layer in this fixed order: global, PDM, unit, unit
        /// PDM, project, project PDM, user folder, user PDM and the private file. Each list is
        /// guarded by the same PDM, unit and license checks used in the search.
        /// </summary>
        private void WriteConfigFile(IGTBasicProject<Database.Model.Templates.System.IGTSwxProject, Database.Model.Templates.System.IGTSwxSystemEnvs, GARDENOR.Shared.DApp.SolidWorks.GTSolidWorksLicenseContext> prj, GTSolidWorksApp app)
        {
            Stream output = null;
            if (_targetConfigFile == null)
            {
                Logger.Info("Path not valid {0}", _targetConfigFile);
                return;
            }

            try
            {
                // Opened in append mode with FileShare.None. OnDo deletes the old target
                // beforehand, so the file starts empty, and no other handle can open it while it
                // is written.
                output = new FileStream(_targetConfigFile, FileMode.Append, FileAccess.Write, FileShare.None);

                // UTF8Encoding(false) writes no byte order mark. AutoFlush is needed because
                // AppendConfigs also writes raw bytes straight to output, and those must not get
                // ahead of text still buffered in the writer.
                using (var sw = new StreamWriter(output, new UTF8Encoding(false)) { AutoFlush = true })
                {
                    sw.WriteLine("Windows Registry Editor Version 5.00");

                    AppendConfigs(_globalConfigFiles, GTConfigProType.Global, app, output, sw, prj);
                    if (prj.Prj.Pdm == GTYesNo.Yes)
                        AppendConfigs(_pdmFiles, GTConfigProType.Searchmode, app, output, sw, prj);

                    if (GTGlobals.UseUnits())
                    {
                        AppendConfigs(_unitConfigFiles, GTConfigProType.Unit, app, output, sw, prj);
                        if (prj.Prj.Pdm == GTYesNo.Yes)
                            AppendConfigs(_unitPdmConfigFiles, GTConfigProType.UnitSearchmode, app, output, sw, prj);
                    }

                    AppendConfigs(_projectConfigFiles, GTConfigProType.Project, app, output, sw, prj);
                    if (prj.Prj.Pdm == GTYesNo.Yes)
                        AppendConfigs(_prjPdmFiles, GTConfigProType.ProjectSearchmode, app, output, sw, prj);

                    if (GTGlobals.HasAdvExtLic)
                    {
                        AppendConfigs(_userConfigFiles, GTConfigProType.UserFolder, app, output, sw, prj);
                        if (prj.Prj.Pdm == GTYesNo.Yes)
                            AppendConfigs(_userPdmConfigFiles, GTConfigProType.UserSearchmode, app, output, sw, prj);
                    }

                    // private file
                    if (File.Exists(_privateConfigFile))
                    {
                        AppendConfigs(new[] { _privateConfigFile }, GTConfigProType.User, app, output, sw, prj);
                        // The private file gets a second LF after the one AppendConfigs already
                        // wrote.
                        output.WriteByte(10);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            finally
            {
                // Disposing the writer also closes output; this call covers a failure before the
                // writer was created.
                output?.Dispose();
            }
        }

        #endregion private members

        /// <summary>
        /// Creates the folder of _targetConfigFile when it is missing and reads the exclude lists.
        /// It relies on OnValidate having set _targetConfigFile: a null path gives a null dir, and
        /// then no folder is created.
        /// </summary>
        public override void OnBeforeDo(IGTBasicProject<Database.Model.Templates.System.IGTSwxProject, Database.Model.Templates.System.IGTSwxSystemEnvs, GARDENOR.Shared.DApp.SolidWorks.GTSolidWorksLicenseContext> prj, GTSolidWorksApp app)
        {
            var dir = Path.GetDirectoryName(_targetConfigFile);
            if(!GTFileUtil.DirectoryExists(dir))
                if (dir != null) Directory.CreateDirectory(dir);

            SearchExcludeFiles(prj);
        }

        /// <summary>
        /// Only logs unless the system env's CopySldReg is Yes. The search is repeated so the lists
        /// match the current files, and the old target is deleted so the append-mode writer starts
        /// from an empty file. The finally block logs completion even if the search or delete
        /// throws.
        /// </summary>
        public override void OnDo(IGTBasicProject<Database.Model.Templates.System.IGTSwxProject, Database.Model.Templates.System.IGTSwxSystemEnvs, GARDENOR.Shared.DApp.SolidWorks.GTSolidWorksLicenseContext> prj, GTSolidWorksApp app)
        {
            Logger.Info(new string('-', 68));
            Logger.Info("Start creating config.sldreg");
            if (prj.SysEnv.CopySldReg != GTYesNo.Yes)
            {
                Logger.Info("Skipping creating config.sldreg");
                return;
            }

            try
            {
                var projectDir = GTAppUtil.GetProjectFolder(prj.Prj.ProjectDir, "solid_works");

                SearchConfigFiles((GTSolidWorksProject) prj, projectDir);

                prj.SendProgressDetail("Creating config");
                if (File.Exists(_targetConfigFile))
                {
                    Logger.Info("Delete exisiting config.sldreg");
                    GTFileUtil.Delete(_targetConfigFile, true, true);
                }

                Logger.Info("Writing config.sldreg");
                WriteConfigFile(prj, app);
            }
            finally
            {
                Logger.Info("Finished creating config.sldreg");
                Logger.Info("");
            }
        }

        /// <summary>
        /// Sets the target path, clears the paged selectable config lists, reanalyzes all config
        /// files, then refreshes the paged selectables and revalidates. Any exception is logged and
        /// rethrown as a GTValidationException with code ERR-3. The finally block hands the
        /// collected messages to JalleMexLogger for the project.
        /// </summary>
        public override void OnValidate(IGTBasicProject<Database.Model.Templates.System.IGTSwxProject, Database.Model.Templates.System.IGTSwxSystemEnvs, GARDENOR.Shared.DApp.SolidWorks.GTSolidWorksLicenseContext> prj, GTSolidWorksApp app)
        {
            ConcurrentBag<string> logMessages = new ConcurrentBag<string> { "**********", "\tStart calculate config.sldreg" };
            try
            {
                // This message is fixed text; the resolved location is logged a few lines further
                // down.
                logMessages.Add("\tTarget of config.sldreg: %TEMP%\\gardenor");
                _targetConfigFile =
                    app.ResolveSetting(
                        Path.Combine(
                            GTAppUtil.GetTempFolder(), "config.sldreg"));

                var projectDir = GTAppUtil.GetProjectFolder(prj.Prj.ProjectDir, "solid_works");
                logMessages.Add("\t\tLocation " + _targetConfigFile);

                // Null collections are skipped; the others are emptied before the new analysis
                // fills the selectable lists again.
                foreach (var collection in ((GTSolidWorksProject) prj).Model.SelectableConfigProsPaged)
                {
                    collection?.Clear();
                }

                SearchAndAnalyze(prj, app, logMessages, projectDir);
                ((GTSolidWorksProject) prj).Model.FillPagedSelectables();
                ((GTSolidWorksProject) prj).Model?.AppViewModel.ReValidate(false);
            }
            catch (Exception e)
            {
                Logger.Error(e);
                throw new GTValidationException("ERR-3", "Error during config file handling " + e.Message, GTErrorObject.GTSeverity.Error);
            }
            finally
            {
                logMessages.Add("\tFinished calculate config.sldreg");
                logMessages.Add("**********");
                JalleMexLogger.GetInstance().AddMessage(prj.Prj.ProjectId, JalleMexType.SolidWorks, logMessages);
            }
        }
    }
}
