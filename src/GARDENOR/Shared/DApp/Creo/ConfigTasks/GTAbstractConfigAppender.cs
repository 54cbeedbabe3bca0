#region Usings

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Api.Enums.ELROTRA;
using CreoApp.DApp.Creo;
using Database.Model.Templates.System;
using Ganss.Text;
using GARDENOR.Core.DApp.Creo;
using GARDENOR.Core.DApp.Creo.ConfigTasks;
using GARDENOR.Shared.DApp.Generic.ConfigTasks;
using GARDENOR.Shared.DApp.ViewModel;
using GARDENOR.Shared.Config.Model;
using GARDENOR.Shared.DApp.Creo.App;
using GARDENOR.Shared.DB.DTO;
using NLog;
using Shared;
using Shared.DApp.Generic;
using Shared.Extensions;
using Shared.Util;

#endregion

namespace GARDENOR.Shared.DApp.Creo.ConfigTasks
{
    /// <summary>
    /// An abstract class for all Creo Config.pro append classes.
    /// </summary>
    internal abstract class GTAbstractConfigAppender : GTGenericCreoTask
    {
        #region Vars

        /// <summary>
        /// The class logger.
        /// </summary>
        protected static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Name of the searchmode subfolder; it is also used as the path marker in AppendConfigs.
        /// </summary>
        private const string Searchmode = "PDM";

        private readonly List<string> _excludeList = new List<string>();

        private readonly string[] _keywords =
        {
            "mapkey ", "protkdat", "creotkdat", "prodevdat", "toolkit_registry_file", "display",
            "def_layer", "search_path ", "texture_search_path"
        };

        private readonly List<string> _unitConfigFiles = new List<string>();
        private readonly List<string> _unitSearchmodeConfigFiles = new List<string>();
        private readonly Func<string, bool> _searchTags;

        private readonly Func<string, GTTagList, bool> _whereClause;
        private List<string> _globalConfigFiles = new List<string>();
        private string _privateConfigFile = string.Empty;
        private List<string> _prjSearchmodeFiles = new List<string>();
        private List<string> _projectConfigFiles = new List<string>();
        private List<string> _searchmodeFiles = new List<string>();
        private List<string> _userConfigFiles = new List<string>();
        private List<string> _userSearchmodeConfigFiles = new List<string>();
        
        /// <summary>
        /// Indicates where to write the config.ELROTRA.txt file, in user/application dir if everything is successful.
        /// </summary>
        protected string TargetConfigFile;

        #endregion

        #region Con-/Destructors

        /// <summary>
        /// Initializes the config append mechanism.
        /// </summary>
        /// <param name="whereClause">The search parameters to use.</param>
        /// <param name="searchTags">The search tags for special config.pro files.</param>
        protected GTAbstractConfigAppender(Func<string, GTTagList, bool> whereClause, Func<string, bool> searchTags)
        {
            // Set settings
            _whereClause = whereClause;
            _searchTags = searchTags;
        }

        #endregion
        #region Methods        
        
        // Methods
        /// <summary>
        /// Appends the found config.pro files. This also adds the found config.pro files to the given config model.
        /// </summary>
        /// <param name="fileList">A list of files to append.</param>
        /// <param name="type">The config type (search, project, user).</param>
        /// <param name="app">The application.</param>
        /// <param name="output">The output stream to write config.ELROTRA.pro file to.</param>
        /// <param name="s">object for writing text</param>
        /// <param name="prj">The project, which is being searched for.</param>
        protected void AppendConfigs(IReadOnlyCollection<string> fileList, GTConfigProType type, GTCreoApp app,
            Stream output, TextWriter s, IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj)
        {
            if (fileList == null) return;

            foreach (var f in fileList)
            {
                var cpro = app.GetCproViewModelForConfigFile(type, f);
                // A missing view model still appends the file; only an explicit false skips it.
                if (cpro?.EnabledConfig == false)
                {
                    Logger.Info("Config disabled by user {0}", f);
                    continue;
                }

                if (f == null) continue;

                Logger.Info("Appending {0} to {1}", f, TargetConfigFile);
                // The upper-cased path is checked, so any "pdm" folder or file name in any case
                // counts as searchmode.
                var isSearchmode = f.ToUpper().Contains(Searchmode);

                // read content in UTF-8 without BOM (or fall back to default ANSI code page)
                var cproEncoding = GetFileTextFromUtf8WithoutBomOrAnsiEncoding(f);

                using (var sr = new StreamReader(f, cproEncoding))
                {
                    s.WriteLine("!--------------- " + f + " ---------------");
                    string l;
                    // Group 1 is the choose key, group 2 the text used when the key is enabled,
                    // and group 3 the text used otherwise. The groups are greedy, so one choose
                    // per line is expected.
                    var regex = new Regex(@"gardenor_choose\{(.*)\|\|(.*)\|\|(.*)\}");
                    while ((l = sr.ReadLine()) != null)
                    {
                        var tmp = l;

                        // comment out excluded configs
                        if (!isSearchmode && l.Trim().StartsWith(_excludeList))
                            tmp = "! " + l;

                        // Each line is re-encoded from the detected file encoding to UTF-8, so
                        // ANSI fragments come out as UTF-8 in the target.
                        var byteOfLine = cproEncoding.GetBytes(tmp);
                        var newOrCombinedByte = Encoding.Convert(cproEncoding, Encoding.UTF8, byteOfLine);
                        var utf8L = Encoding.UTF8.GetString(newOrCombinedByte);

                        // replace gardenor_choose
                        if (cpro?.HasChooseKeys == true && utf8L.Contains("gardenor_choose") && regex.IsMatch(utf8L))
                        {
                            var groups = regex.Match(utf8L).Groups;
                            var targetStr = groups[0].Value;
                            // A key not present in the project counts as disabled, so the third
                            // alternative is used.
                            var isUsed = prj.ProjectChooseKeys
                                .FirstOrDefault(x => string.Equals(x.ChooseKey, groups[1].Value))?.EnabledConfig ?? false;
                            var replaceStr = isUsed ? groups[2].Value : groups[3].Value;

                            utf8L = utf8L.Replace(targetStr, replaceStr);
                        }

                        s.WriteLine(TryResolveSetting(utf8L, app));
                    }

                    // add linebreak after all files
                    output.WriteByte(10);
                }
            }
        }

        /// <summary>
        /// Return if the splitting of the given path contains the given file type appendix (at first or last position).
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="fileType">The tag.</param>
        /// <param name="tagList">The list of all tags.</param>
        /// <returns>Return true if the path contains the type, otherwise false.</returns>
        protected static bool ContainsAppendix(string path, string fileType, GTTagList tagList)
        {
            // Name parts after the first dot. "config.pro" gives [pro]; "config.DEV.pro" gives
            // [DEV, pro] and matches only if DEV is enabled. A name without a dot makes Last
            // throw, which TypedSearchFunction turns into false.
            var split = path.Split('.').Skip(1).ToArray();
            // pro at the end and appendix only (e.g. config.pro or UG_group_config.pro)
            if (split.Length == 1 && string.Equals(split[0], fileType, StringComparison.OrdinalIgnoreCase)) return true;

            // appendix before at the end and used complete appendix for the last one (e.g. config.tag_DEV.pro)
            return string.Equals(split.Last(), fileType, StringComparison.OrdinalIgnoreCase) &&
                   split.Take(split.Count() - 1).All(tagList.IsEnabled);
        }

        /// <summary>
        /// Searches for Creo config files.
        /// </summary>
        /// <param name="prj">The project.</param>
        /// <param name="logMessages">A list for all log messages, which should be visible by the user.</param>
        /// <param name="projectDir">The project directory, which should be scanned.</param>
        /// <param name="isConfigPro">If the context refers to a config.pro or a config.sup file.</param>
        protected void SearchAndAnalyze(IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj,
            GTCreoApp app, ConcurrentBag<string> logMessages, string projectDir, bool isConfigPro)
        {
            if (GTFileUtil.DirectoryExists(projectDir))
            {
                // Collect Creo config files
                SearchConfigFiles((GTCreoProject) prj, projectDir);

                // scan standard folder
                AnalyzeCpros(_globalConfigFiles, app,
                    isConfigPro ? GTConfigProType.Global : GTConfigProType.GlobalHidden, logMessages, prj);

                // Analysis order is global, searchmode, project, unit, user folder, then the
                // private file.
                if (prj.Prj.TbxSearchMode == GTTbxSearchMode.Yes)
                    SearchAndAnalyzeSearchmode(prj, app, logMessages, isConfigPro);

                AnalyzeCpros(_projectConfigFiles, app,
                    isConfigPro ? GTConfigProType.Project : GTConfigProType.ProjectHidden, logMessages, (prj));

                if (GTGlobals.UseUnits())
                    AnalyzeCpros(_unitConfigFiles, app,
                        isConfigPro ? GTConfigProType.Unit : GTConfigProType.UnitHidden, logMessages, (prj));

                if (GTGlobals.HasAdvExtLic)
                    AnalyzeCpros(_userConfigFiles, app,
                        isConfigPro ? GTConfigProType.UserFolder : GTConfigProType.ProjectSearchmodeHidden, logMessages, (prj));

                // A missing directory or name setting counts as empty before resolving.
                _privateConfigFile = Path.Combine(
                    app.ResolveSetting(prj.SysEnv.UserConfigDir ?? string.Empty),
                    app.ResolveSetting(prj.SysEnv.UserConfigPro ?? string.Empty));

                // The private file is only analyzed for config.pro, not config.sup.
                if (!_privateConfigFile.IsEmpty() && File.Exists(_privateConfigFile) && isConfigPro)
                {
                    var targetPrivate = new List<string>(1) {_privateConfigFile};
                    AnalyzeCpros(targetPrivate, app, GTConfigProType.User, logMessages, prj);
                }

                if (isConfigPro)
                {
                    // The paged selectables are emptied and then rebuilt from the freshly analyzed
                    // files before revalidation.
                    foreach (var c in ((GTCreoProject) prj).Model.SelectableConfigProsPaged)
                    {
                        c?.Clear();
                    }

                    ((GTCreoProject) prj).Model?.FillPagedSelectables();
                    ((GTCreoProject) prj).Model?.AppViewModel?.ReValidate(false);
                }
            }
            else
            {
                logMessages.Add("\tERROR: Project dir " + projectDir + " not found");
            }

            // The write-access check runs even when the project directory is missing.
            GTFileUtil.HasWriteAccessToFile(TargetConfigFile, logMessages);
        }

        /// <summary>
        /// Collects all files to search for stuff to append. This means only config files and not filtered ones.
        /// </summary>
        /// <param name="prj">The project.</param>
        /// <param name="projectDir">The project directory, where to search for project config files.</param>
        protected void SearchConfigFiles(GTCreoProject prj, string projectDir)
        {
            // Collect global config files
            _globalConfigFiles =
                SearchConfigFiles(GTAppUtil.GetStandardFolder("parametric"), prj.TagList);

            if (prj.Prj.TbxSearchMode == GTTbxSearchMode.Yes)
            {
                _searchmodeFiles = SearchConfigFiles(Path.Combine(
                        GTAppUtil.GetStandardFolder("parametric"), Searchmode),
                    prj.TagList);
                _prjSearchmodeFiles = SearchConfigFiles(Path.Combine(projectDir, Searchmode),
                    prj.TagList);

                if (GTGlobals.UseUnits())
                {
                    // Unit lists are cleared and refilled because several unit folders add to the
                    // same list.
                    _unitSearchmodeConfigFiles.Clear();
                    var dir = GTAppUtil.GetCurrentUnitFolders("parametric");
                    foreach (var d in dir)
                    {
                        _unitSearchmodeConfigFiles.AddRange(
                            SearchConfigFiles(Path.Combine(d, Searchmode), prj.TagList));
                    }
                }

                if (GTGlobals.HasAdvExtLic)
                    _userSearchmodeConfigFiles = SearchConfigFiles(Path.Combine(
                            GTAppUtil.GetCurrentUserFolder("parametric"), Searchmode),
                        prj.TagList);
            }

            if (GTGlobals.UseUnits())
            {
                _unitConfigFiles.Clear();
                var dir = GTAppUtil.GetCurrentUnitFolders("parametric");
                foreach (var d in dir)
                {
                    _unitConfigFiles.AddRange(SearchConfigFiles(d, prj.TagList));
                }
            }

            if (GTGlobals.HasAdvExtLic)
                _userConfigFiles = SearchConfigFiles(GTAppUtil.GetCurrentUserFolder("parametric"), prj.TagList);

            _projectConfigFiles = SearchConfigFiles(projectDir, prj.TagList);
        }

        /// <summary>
        /// Reads all eclude files from the standard folder and the project folder.
        /// </summary>
        /// <param name="prj">The project.</param>
        protected void SearchExcludeFiles(IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj)
        {
            // Exclude entries accumulate from the standard folder, the project folder and, in
            // searchmode, both PDM subfolders. Nothing here clears the list, so repeated calls add
            // duplicates.
            var projectFolder = GTAppUtil.GetProjectFolder(prj.Prj.TxtApplprojectdir, "parametric");
            var stdFolder = GTAppUtil.GetStandardFolder("parametric");
            ReadExcludeFile(stdFolder);
            ReadExcludeFile(projectFolder);

            if (prj.Prj.TbxSearchMode != GTTbxSearchMode.Yes)
                return;

            var prjSearch = Path.Combine(projectFolder, Searchmode);
            var stdSearch = Path.Combine(stdFolder, Searchmode);
            ReadExcludeFile(prjSearch);
            ReadExcludeFile(stdSearch);
        }

        /// <summary>
        /// A config.pro search function. Searches for all *.pro files in the given directory and adds all tags to the tag list.
        /// </summary>
        /// <param name="path">The directory to search via the given file type pattern.</param>
        /// <param name="tagList">The tag list. Every found tag is added to this list.</param>
        /// <param name="fileType">The file type to search for.</param>
        /// <returns>Returns true or false.</returns>
        protected static bool TypedSearchFunction(string path, GTTagList tagList, string fileType)
        {
            try
            {
                var fileName = Path.GetFileName(path);

                // Accepted names start with config, UG_<user group>_config, U_<user>_config,
                // CG_<computer group>_config or C_<machine name>_config, and each must also carry
                // the right appendix.
                if (fileName.StartsWith("config", StringComparison.OrdinalIgnoreCase) &&
                    ContainsAppendix(fileName, fileType, tagList))
                    return true;

                if (fileName.StartsWith("UG_" + GTGlobals.UserGroupName + "_config", StringComparison.OrdinalIgnoreCase) &&
                    ContainsAppendix(fileName, fileType, tagList))
                    return true;

                if (fileName.StartsWith("U_" + GTAppUtil.GetUserName() + "_config", StringComparison.OrdinalIgnoreCase) &&
                    ContainsAppendix(fileName, fileType, tagList))
                    return true;

                if (fileName.StartsWith("CG_" + GTGlobals.ComputerGroupName + "_config",
                        StringComparison.OrdinalIgnoreCase))
                    return ContainsAppendix(fileName, fileType, tagList);

                return fileName.StartsWith("C_" + Environment.MachineName + "_config",
                           StringComparison.OrdinalIgnoreCase) &&
                       ContainsAppendix(fileName, fileType, tagList);
            }
            catch
            {
                // Any exception, including from ContainsAppendix, rejects the file.
                return false;
            }
        }

        /// <summary>
        /// Writes the ~/CREO_APPS/config.ELROTRA.pro file.
        /// </summary>
        /// <param name="prj">The project.</param>
        /// <param name="app">The Creo application.</param>
        /// <param name="isConfigPro">If the context refers to a config.pro or a config.sup file.</param>
        protected void WriteConfigFile(IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj,
            GTCreoApp app, bool isConfigPro)
        {
            Stream output = null;
            // A null target means nothing is written and no file is created.
            if (TargetConfigFile == null)
            {
                Logger.Info("Path not valid {0}", TargetConfigFile);
                return;
            }
            try
            {
                // Append keeps what the target already holds. FileShare.None locks out other
                // writers while the fragments are written.
                output = new FileStream(TargetConfigFile, FileMode.Append, FileAccess.Write,
                    FileShare.None);
                // AutoFlush keeps the writer's text in the stream before the raw LF bytes written
                // straight to output. Without it, those bytes would land ahead of buffered lines.
                // The UTF-8 preamble is only written when the stream starts at position 0, so
                // appending to an existing file adds no second BOM.
                var s = new StreamWriter(output, new UTF8Encoding(true)) {AutoFlush = true};
                using (s)
                {
                    // go through all config files and append it to config.pro
                    AppendConfigs(_globalConfigFiles, isConfigPro ? GTConfigProType.Global : GTConfigProType.GlobalHidden, app, output, s,
                        prj);
                    if (prj.Prj.TbxSearchMode == GTTbxSearchMode.Yes)
                        AppendConfigs(_searchmodeFiles, isConfigPro  ? GTConfigProType.Searchmode : GTConfigProType.GlobalSearchmodeHidden, app,
                            output, s, (prj));

                    if (GTGlobals.UseUnits())
                    {
                        AppendConfigs(_unitConfigFiles, isConfigPro ? GTConfigProType.Unit : GTConfigProType.UnitHidden, app, output, s,
                            (prj));

                        if (prj.Prj.TbxSearchMode == GTTbxSearchMode.Yes)
                            AppendConfigs(_unitSearchmodeConfigFiles, isConfigPro ? GTConfigProType.UnitSearchmode : GTConfigProType.UnitSearchmodeHidden,
                                app, output, s,
                                (prj));
                    }

                    AppendConfigs(_projectConfigFiles, isConfigPro ? GTConfigProType.Project : GTConfigProType.ProjectHidden, app, output, s,
                        (prj));
                    if (prj.Prj.TbxSearchMode == GTTbxSearchMode.Yes)
                        AppendConfigs(_prjSearchmodeFiles, isConfigPro ? GTConfigProType.ProjectSearchmode : GTConfigProType.ProjectSearchmodeHidden, app,
                            output, s, (prj));

                    // I: folder based user config.pro files (upper tags can be selected by conditions of enabled lower tags)
                    if (GTGlobals.HasAdvExtLic)
                    {
                        AppendConfigs(_userConfigFiles, GTConfigProType.UserFolder, app,
                            output, s, (prj));
                        if (prj.Prj.TbxSearchMode == GTTbxSearchMode.Yes)
                            AppendConfigs(_userSearchmodeConfigFiles, GTConfigProType.UserSearchmode,
                                app, output, s, (prj));
                    }

                    // windchill no register if needed
                    if (prj.Prj.TbxSearchMode == GTTbxSearchMode.NoNoregister && isConfigPro)
                    {
                        // Written only when no-register is requested and the target is a
                        // config.pro.
                        s.WriteLine("!--------------- windchill no register ---------------");
                        s.WriteLine("dm_remember_server no");

                        // add LF
                        output.WriteByte(10);
                    }

                    // II: private user config.pro file (lower tags can overwrite upper ones)
                    if (!File.Exists(_privateConfigFile) || !isConfigPro) return;

                    var cpro = app.GetCproViewModelForConfigFile(GTConfigProType.User, _privateConfigFile);
                    if (cpro?.EnabledConfig == false)
                    {
                        Logger.Info("Config disabled by user {0}", _privateConfigFile);
                        return;
                    }

                    AppendConfigs(new[] {_privateConfigFile}, GTConfigProType.User, app, output, s,
                        prj);

                    // add LF
                    output.WriteByte(10);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                // The writer's Dispose already closes the stream on the success path. This covers
                // the case where the writer was never created.
                output?.Dispose();
            }
        }

        /// <summary>
        /// GetConfigs('List')
        /// </summary>
        /// <returns>>A list of lists of found config paths.</returns>
        public List<List<string>> GetConfigs()
        {
            // Lists are returned in this fixed order. The private file is not part of it.
            var configFiles = new List<List<string>> {_globalConfigFiles, _searchmodeFiles, _unitConfigFiles,
                _unitSearchmodeConfigFiles, _projectConfigFiles, _prjSearchmodeFiles, _userConfigFiles,
                _userSearchmodeConfigFiles};
            return configFiles;
        }

        /// <summary>
        /// Adds an entry to the toolkit information.
        /// </summary>
        /// <param name="cpro">cpro file</param>
        /// <param name="cproEntry">the cpro file content</param>
        /// <param name="value">the value as Ganss Wordmatch</param>
        /// <param name="app">the GTCreoApp</param>
        /// <param name="prj">the project with environment variables</param>
        /// <param name="isActive">whether the toolkit is actively used</param>
        private static void AddProtkDatEntry(string cpro, string cproEntry, WordMatch value, GTCreoApp app, IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj,
            bool isActive)
        {
            // Only toolkit registration keywords produce toolkit entries; mapkeys and other
            // options are ignored here.
            if (value.Word != "protkdat" && value.Word != "creotkdat" && value.Word != "prodevdat" && value.Word != "toolkit_registry_file") return;

            // IndexOf returns -1 when the match is on the last line, which makes size negative.
            // The line then runs to the end of the text.
            var size = cproEntry.IndexOf('\n', value.Index) - value.Index;
            var line = size > 0 ? cproEntry.Substring(value.Index, size) : cproEntry.Substring(value.Index);
            // Drops the keyword itself. For example "protkdat $X/a.dat" leaves "$X/a.dat".
            var restString = line.Trim().Substring(value.Word.Length).Trim();

            // escape env values
            while(restString.IndexOf('$') >= 0)
            {
                int index = restString.IndexOf('$');
                int length = restString.IndexOf('\\', index) - index - 1;
                if (length > 0) {
                    // example: $GARDENOR_PTC/mapkey/param/param.rc
                    var val = restString.Substring(index + 1, length);
                    restString = restString.Replace("$" + val, "%" + val + "%");
                } else
                {
                    length = restString.IndexOf('/', index) - index - 1;
                    if (length > 0)
                    {
                        // example: $GARDENOR_PTC/mapkey/param/param.rc
                        var val = restString.Substring(index + 1, length);
                        restString = restString.Replace("$" + val, "%" + val + "%");
                    } else
                    {
                        length = restString.IndexOf('.', index) - index - 1;
                        if (length > 0)
                        {
                            // example: $GARDENOR_PTC.param.uip
                            var val = restString.Substring(index + 1, length);
                            restString = restString.Replace("$" + val, "%" + val + "%");
                        } else
                        {
                            // example: $GARDENOR_PTC
                            var val = restString.Substring(index + 1);
                            restString = restString.Replace("$" + val, "%" + val + "%");
                        }
                    }
                }
            }
            app.TkInfoModel.AddToolkit(cpro, GTCreoApp.ResolveElrotraEnvSetting(restString, prj), isActive);
        }

        /// <summary>
        /// Analyzes Creo config files: Every found config file is checked for new or changed entries in the DB.
        /// If a cpro file or some stuff is found, this method analysis this file and inserts it into the database.
        /// </summary>
        /// <param name="app">The Creo application.</param>
        /// <param name="fileList">The file list to check.</param>
        /// <param name="type">The cpro type (local or remote).</param>
        /// <param name="logMessages">The log messages, which should be visible by the user.</param>
        /// <param name="prj">The project.</param>
        private void AnalyzeCpros(IReadOnlyCollection<string> fileList, GTCreoApp app, GTConfigProType type,
            ConcurrentBag<string> logMessages, IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj)
        {
            if (fileList.Count == 0)
            {
                // An empty list is only reported to the user when the gardenor:debug argument is
                // given.
                if (!GTGlobals.CmdArgs.ContainsKey("gardenor:debug")) return;

                logMessages.Add("No " + type.ToString().ToLower() + " config.pro found.");
                return;
            }

            // for each file, which has to be analyzed
            foreach (var i in fileList)
            {
                // get stats
                var context = GTGlobals.GardenorConfig.SearchAnalysisContext(i);

                // get fileinfo for length
                var fileInfo = new FileInfo(i);

                // analyze only cpro files, which are new or have changed
                AnalyzeNewOrChangedCproFile(app, prj, i, context, fileInfo, type);
            }
        }

        /// <summary>
        /// Reads the exclude.txt.
        /// </summary>
        /// <param name="dir">The path to the exclude.txt.</param>
        private void ReadExcludeFile(string dir)
        {
            var file = Path.Combine(dir, "exclude.txt");
            try
            {
                // Trimmed lines are kept when they are non-empty and not starting with '!'. An
                // unreadable file adds nothing.
                if (File.Exists(file))
                    _excludeList.AddRange(File.ReadAllLines(file).Select(x => x.Trim())
                        .Where(x => !x.IsEmpty() && !x.StartsWith("!")).ToList());
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Any new (unknown) analyzed cpro file will be queried for options and toolkits.
        /// </summary>
        /// <param name="app">The Creo app to modify options and toolkits.</param>
        /// <param name="prj">The project context with toolkits.</param>
        /// <param name="cpro">The path to cpro file.</param>
        /// <param name="context">The context for this cpro file.</param>
        /// <param name="fileInfo">The file information.</param>
        /// <param name="type">The type of application group (project, user or global).</param>
        private void AnalyzeNewOrChangedCproFile(GTCreoApp app,
            IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj, string cpro,
            GTCreoPrjAnalysis context, FileInfo fileInfo, GTConfigProType type)
        {
            // Skip already known files
            if (app.FindInfoModel(cpro, fileInfo, type) != null)
                return;

            // Read cpro content to array
            string[] content = GTFileUtil.ReadNonBlocking(cpro);

            // Search for project options in current cpro content lines per line.
            var options = JalleMexOptionsBuilderUtil.SearchForProjectOptions(content, "!");

            // Runs before AddToConfigViewModel so the selection and disabled flags are already set
            // when the view model is built.
            AnalyzeNewOrChangedBaseLic(app, options);

            // Add new or found cpro file to (pseudo) project options
            var cproViewModel =
                app.AddToConfigViewModel(prj as GTCreoProject, type, cpro, options);

            // add found chooseKeys to options model
            if (options.HasChooseKeys)
            {
                var gardenor_chooses = string.Join("\n", content.Where(x => x.Contains("gardenor_choose")));

                var regex = new Regex(@"gardenor_choose\{(.*)\|\|(.*)\|\|(.*)\}");
                MatchCollection chooses = regex.Matches(gardenor_chooses);
                // Each choose key is registered once per file, even if it appears on several
                // lines.
                var matches = chooses.Cast<Match>().Select(m => m.Groups[1].Value).Distinct().ToList();

                foreach (var key in matches)
                {
                    var existing = prj.ProjectChooseKeys.FirstOrDefault(x => x.ChooseKey == key);
                    if (existing != null)
                    {
                        // A key shared by several files keeps one entry that lists every file
                        // using it.
                        if (!existing.Files.Contains(cproViewModel)) existing.AddFile(cproViewModel);
                    }
                    else
                        prj.ProjectChooseKeys.Add(new JalleMexOptionsInfo(prj, key, cproViewModel, options.Position));
                }
            }

            if (options.HasLicenses) app.AddFeatures(prj, options.LicString, cproViewModel);

            if (options.IsSelectable) ((GTCreoProject) prj).Model.AddToSelectableConfigViewModel(cproViewModel);

            if (options.HasChooseKeys)
                ((GTCreoProject) prj).Model.AddToSelectableChooseKeys(prj.ProjectChooseKeys);

            cproViewModel.AddFileContent(content);

            // The returned index is one past the last line number, hence the -1 below. A failed
            // analysis leaves LineCount at 0.
            var lineCount = 1;
            try
            {
                lineCount = AnalyzeNewOrChangedEntries(cproViewModel, content, cpro);
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            cproViewModel.LineCount = lineCount - 1;

            // Search for keywords in cpro content and store into viewmodel
            // like: mapkeys, protkdat, etc.
            var cproEntry = string.Join("\n",
                File.ReadAllLines(cpro).Select(x => x.Trim()).Where(x => !x.StartsWith("!")));

            // Aho-Corasick search, case-insensitive, returning every occurrence with its index in
            // cproEntry. The trailing spaces in "mapkey " and "search_path " require a space after
            // those words.
            var keywords = cproEntry.Contains(CharComparer.OrdinalIgnoreCase, _keywords);
            foreach (var keyword in keywords)
            {
                try
                {
                    // 7 is the length of "mapkey ", so for a mapkey this takes the name up to the
                    // next space. For example "mapkey ab @MAPKEY..." gives "ab". The same offset
                    // is applied to every keyword, and no following space gives an empty value.
                    var numberDelim = cproEntry.IndexOf(" ", keyword.Index + 7, StringComparison.Ordinal) -
                                      keyword.Index - 7;
                    cproViewModel.AddFound(keyword.Word,
                        numberDelim < 0 ? string.Empty : cproEntry.Substring(keyword.Index + 7, numberDelim));

                    AddProtkDatEntry(cpro, cproEntry, keyword, app, prj, cproViewModel.EnabledConfig);
                }
                catch (Exception e)
                {
                    Logger.Error(e);
                }
            }

            // Update database context
            context.Path = cpro;
            // Length, write time and counts are stored from the analyzed file, so the context
            // reflects this version.
            context.Length = fileInfo.Length;
            context.Time = fileInfo.LastWriteTimeUtc.ToString();
            context.CountMapKeys = cproViewModel.MapKeyCount;
            context.CountToolKits = cproViewModel.ToolkitCount;
        }

        /// <summary>
        /// Checks if base licence conditions are fulfilled.
        /// </summary>
        /// <param name="app">The Creo app.</param>
        /// <param name="customizationContext">The customization context.</param>
        private void AnalyzeNewOrChangedBaseLic(GTCreoApp app, JalleMexOptionsCustomizationContext customizationContext)
        {
            // Each condition string holds groups separated by ',' or ';', and the licenses within
            // a group are separated by spaces. A group is met only when every license in it is in
            // app.BaseLics. For example "A B;C" is met by A together with B, or by C alone.
            if (!customizationContext.AutoActivateBaseLic.IsEmpty())
            {
                string[] autoActivateLics =
                    customizationContext.AutoActivateBaseLic.Split(',', ';');
                foreach (string autoActivateLicLine in autoActivateLics)
                {
                    string[] lics = autoActivateLicLine.Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries);

                    int found = lics.Count(lic => app.BaseLics.Contains(lic));

                    // Any fully met group pre-selects the option; an empty group never counts.
                    if (found > 0 && lics.Length == found)
                        customizationContext.DefaultSelection = true;
                }
            }

            if (!customizationContext.IsReadOnlyBaseLic.IsEmpty())
            {
                string[] isReadOnlyLics = customizationContext.IsReadOnlyBaseLic.Split(',', ';');
                bool disabled = false;
                foreach (string isReadonlyLicLine in isReadOnlyLics)
                {
                    string[] lics = isReadonlyLicLine.Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries);

                    int found = lics.Count(lic => app.BaseLics.Contains(lic));

                    // One fully met group is enough to make the option read-only.
                    if (found <= 0 || lics.Length != found) continue;

                    disabled = true;
                    break;
                }

                if (disabled)
                    customizationContext.IsDisabled = true;
            }

            if (!customizationContext.RequiresBaseLic.IsEmpty())
            {
                string[] requiredLics = customizationContext.RequiresBaseLic.Split(',', ';');
                bool enabled = false;
                foreach (string requiredLicLine in requiredLics)
                {
                    string[] lics = requiredLicLine.Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries);

                    int found = lics.Count(lic => app.BaseLics.Contains(lic));

                    if (found <= 0 || lics.Length != found) continue;

                    enabled = true;
                    break;
                }

                // When no group is met, the option is deselected and disabled. This runs last, so
                // it overrides a pre-selection from the auto-activate rule.
                if (!enabled)
                {
                    customizationContext.DefaultSelection = false;
                    customizationContext.IsDisabled = true;
                }
            }
        }

        /// <summary>
        /// Analyzes the entries of the current cpro file.
        /// </summary>
        /// <param name="model">The Creo viewmodel of the analyzed cpro file.</param>
        /// <param name="content">The content of the cpro file.</param>
        /// <param name="cpro">The path to the cpro file.</param>
        private int AnalyzeNewOrChangedEntries(JalleMexOptionsInfo model, string[] content, string cpro)
        {
            // index is the 1-based line number of the source file, including comment and blank
            // lines.
            const int SEPARATE_INDEX = 0;
            var index = 1;
            var mapkeyEntry = new StringBuilder();
            var mapkeyIndex = 0;
            foreach (string l in content)
            {
                // The trim check must come first, otherwise an indented comment would be taken for
                // an option.
                if (l.Trim().StartsWith("!") || l.IsEmpty())
                {
                    index++;
                    continue;
                }

                // Lines starting with these markers belong to mapkey definitions rather than plain
                // options.
                if (!l.Trim().StartsWith("mapkey", StringComparison.OrdinalIgnoreCase) &&
                    !l.Trim().StartsWith("~", StringComparison.OrdinalIgnoreCase) &&
                    !l.Trim().StartsWith("%", StringComparison.OrdinalIgnoreCase) &&
                    !l.Trim().StartsWith("@", StringComparison.OrdinalIgnoreCase) &&
                    !l.Trim().StartsWith("file", StringComparison.OrdinalIgnoreCase) &&
                    !l.Trim().StartsWith("`", StringComparison.OrdinalIgnoreCase))
                {
                    // Splits on any whitespace. The value is kept only when there are exactly two
                    // tokens; otherwise it is empty.
                    var results = l.Split(new char[0], StringSplitOptions.RemoveEmptyEntries);
                    var option = results[0];
                    var value = results.Length == 2 ? results[1] : string.Empty;

                    // analyze option as file/folder or plain option
                    var cEntry = new GTPtcConfigOption(index, option, value, cpro);

                    model.AddEntry(cEntry);
                }
                else
                {
                    // mapkeys cannot be put together in a single line
                    mapkeyIndex = mapkeyIndex == SEPARATE_INDEX ? index : mapkeyIndex;

                    var isFirstLine = mapkeyEntry.Length == SEPARATE_INDEX;
                    if (isFirstLine) mapkeyEntry.Append(l).Append("\n");

                    // A line ending with ';' closes the current mapkey entry and resets the
                    // collection for the next one.
                    if (l.Trim().EndsWith(";"))
                    {
                        var cEntry = new GTPtcConfigOption(mapkeyIndex, "mapkey", (isFirstLine ? mapkeyEntry : mapkeyEntry.Append(l).Append("\n")).ToString(), cpro);

                        model.AddEntry(cEntry);
                        mapkeyIndex = 0;
                        // reset string builder
                        mapkeyEntry = new StringBuilder();
                    }
                    else if (!isFirstLine)
                    {
                        mapkeyEntry.Append(l).Append("\n");
                    }
                }

                index++;
            }

            return index;
        }

        /// <summary>
        /// A strict UTF-8 decode throws on the first invalid byte sequence, and the file is then
        /// read with the system ANSI code page. Plain ASCII files decode cleanly and are treated as
        /// UTF-8.
        /// </summary>
        private static Encoding GetFileTextFromUtf8WithoutBomOrAnsiEncoding(string inputFileName)
        {
            // detect UTF-8 without BOM
            var sb = new StringBuilder();
            var text = File.ReadAllBytes(inputFileName);
            var decoder = Encoding.UTF8.GetDecoder();
            decoder.Fallback = new DecoderExceptionFallback();
            try
            {
                var chars = new char[decoder.GetCharCount(text, 0, text.Length, true)];
                decoder.GetChars(text, 0, text.Length, chars, 0);
                Array.ForEach(chars, c => sb.Append(c));

                return Encoding.UTF8;
            }
            catch (DecoderFallbackException)
            {
                return Encoding.Default;
            }
        }

        /// <summary>
        /// Searches for Creo config files in searchmode folder and analyzes it.
        /// </summary>
        /// <param name="prj">The project.</param>
        /// <param name="app">The Creo application.</param>
        /// <param name="logMessages">The log message list.</param>
        /// <param name="isConfigPro">If the context refers to a config.pro or a config.sup file.</param>
        private void SearchAndAnalyzeSearchmode(IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj,
            GTCreoApp app, ConcurrentBag<string> logMessages, bool isConfigPro)
        {
            // scan standard folder
            AnalyzeCpros(_searchmodeFiles, app, isConfigPro ? GTConfigProType.Searchmode : GTConfigProType.GlobalSearchmodeHidden, logMessages,
                prj);
            AnalyzeCpros(_prjSearchmodeFiles, app, isConfigPro ? GTConfigProType.ProjectSearchmode : GTConfigProType.ProjectSearchmodeHidden, logMessages,
                (prj));

            if (GTGlobals.UseUnits())
                AnalyzeCpros(_unitSearchmodeConfigFiles, app, isConfigPro ? GTConfigProType.UnitSearchmode : GTConfigProType.UnitSearchmodeHidden,
                    logMessages, (prj));

            if (GTGlobals.HasAdvExtLic)
                AnalyzeCpros(_userSearchmodeConfigFiles, app, isConfigPro ? GTConfigProType.UserSearchmode : GTConfigProType.ProjectSearchmodeHidden, logMessages,
                    (prj));
        }

        /// <summary>
        /// Tags are taken from every name part after the first dot of files accepted by
        /// _searchTags. Parts that are already known, "pro" or "sup" are dropped, and the rest is
        /// added to tagList before filtering. Files are ordered by file name, which fixes the
        /// append order. Any failure, such as a missing directory, gives an empty list.
        /// </summary>
        private List<string> SearchConfigFiles(string dir, GTTagList tagList)
        {
            List<string> files;
            try
            {
                /* FILTER BEST PRACTICE RULES:
                 * E.g. config.pro.xyz_contains_config.pro
                 * E.g. config.xyz_contains_pro.pro
                 * E.g. UG_Group_config.pro.xyz_contains_config.pro
                 * E.g. UG_Group_config.xyz_contains_pro.pro
                 */

                var tags = Directory.EnumerateFiles(dir).Where(x => _searchTags(Path.GetFileName(x)) && Path.GetFileName(x).Split('.').Length > 1)
                    .SelectMany(x => x.Substring(x.LastIndexOf("\\", StringComparison.Ordinal) + 1).Split('.').Skip(1))
                    .ToList();
                tags.RemoveAll(tagList.Contains);
                tags.RemoveAll(x => string.Equals(x, "pro", StringComparison.OrdinalIgnoreCase) ||
                                   string.Equals(x, "sup", StringComparison.OrdinalIgnoreCase));
                tagList.AddRange(tags);
                files = new List<string>(Directory.EnumerateFiles(dir).Where(x => _whereClause(x, tagList))
                    .OrderBy(x => x.Substring(x.LastIndexOf("\\", StringComparison.Ordinal) + 1)));
            }
            catch
            {
                files = new List<string>(0);
            }

            return files;
        }

        /// <summary>
        /// Applies the ELROTRA environment variables to the current config file.
        /// </summary>
        /// <param name="utf8L">A complete config line, where replacements should be applied.</param>
        /// <param name="app">The Creo application.</param>
        /// <returns>Returns the replaced configuration.</returns>
        private static string TryResolveSetting(string utf8L, GTCreoApp app)
        {
            var utf8LString = utf8L;
            var start = -1;
            var offset = 0;
            // Two passes run in order: first "$NAME" references end at the next backslash or slash
            // (or at the end of the line), then "%NAME%" references. Both are resolved through
            // app.ResolveSetting by wrapping the name in percent signs. The loop stops when the
            // next '$' is at the position already tried, so an unresolvable name cannot spin
            // forever.
            while (utf8LString.IndexOf('$', offset) >= 0 && start != utf8LString.IndexOf('$', offset))
            {
                // Extend the string and get the found env var
                start = utf8LString.IndexOf('$', offset);
                var length = utf8LString.IndexOf('\\', start) - start - 1;
                if(length <= 0)
                    length = utf8LString.IndexOf('/', start) - start - 1;
                var extractedString = length <= 0
                    ? utf8LString.Substring(start + 1)
                    : utf8LString.Substring(start + 1, length);

                // skip env_Escaped vars and print out env_Escaped key, if not already set
                if (extractedString.EndsWith("_ESCAPED", StringComparison.OrdinalIgnoreCase))
                {
                    CheckEnvIsSet(extractedString, app);
                    break;
                }

                // replaces percent signs
                var env = app.ResolveSetting("%" + extractedString + "%");
                // ResolveSetting handing back the wrapped name unchanged means the variable is
                // unknown. The rest of the line is then left as written instead of being scanned
                // further.
                if (string.Equals(env, "%" + extractedString + "%"))
                {
                    break;
                }

                // A resolved value changes the line length, so the search restarts at 0. For
                // example "$ROOT\cfg" with ROOT=C:\p becomes "C:\p\cfg" and is scanned again from
                // the start.
                if (!string.Equals(env, extractedString))
                {
                    // resolved successfully. Restart search at offset 0
                    offset = 0;
                }
                else
                {
                    // no success. Continue search after end of env variable
                    offset = start + 1;
                    if (offset > utf8LString.Length)
                    {
                        break;
                    }
                }

                // String.Replace swaps every occurrence of "$NAME" in the line, not only the one
                // at start.
                utf8LString = utf8LString.Replace("$" + extractedString, env);
            }
            // start and offset carry over from the '$' pass. The '%' pass therefore begins where
            // the first pass stopped.
            while (utf8LString.IndexOf('%', offset) >= 0 && start != utf8LString.IndexOf('%', offset))
            {
                start = utf8LString.IndexOf('%', offset);
                // The name lies between this '%' and the next one. For example "%A%\x" gives "A";
                // with no closing '%' the rest of the line is taken.
                var length = utf8LString.IndexOf('%', start + 1) - start - 1;
                var extractedString = length <= 0
                    ? utf8LString.Substring(start + 1)
                    : utf8LString.Substring(start + 1, length);

                // skip env_Escaped vars and print out env_Escaped key
                if (extractedString.EndsWith("_ESCAPED", StringComparison.OrdinalIgnoreCase))
                {
                    CheckEnvIsSet(extractedString, app);
                    break;
                }

                // resolve if empty or missing
                var env = app.ResolveSetting("%" + extractedString + "%");
                if (string.Equals(env, "%" + extractedString + "%"))
                {
                    break;
                }

                if (!string.Equals(env, extractedString))
                {
                    // resolved successfully. Restart search at offset 0
                    offset = 0;
                }
                else
                {
                    // no success. Continue search after end of env variable
                    offset = start + 1;
                    if (offset > utf8LString.Length)
                    {
                        break;
                    }
                }

                utf8LString = utf8LString.Replace("%" + extractedString + "%", env);
            }

            return utf8LString;
        }

        /// <summary>
        /// Registers NAME_ESCAPED only when it has no value of its own but NAME without the suffix
        /// does. For example, with FOO_ESCAPED unset and FOO=C:\a, AdditionalEnv gets FOO_ESCAPED =
        /// C:\a. If both are unset, nothing is added.
        /// </summary>
        private static void CheckEnvIsSet(string extracted, GTCreoApp app)
        {
            // resolve if empty or missing
            var value1 = app.ResolveSetting("%" + extracted + "%");
            if (!string.Equals(value1, "%" + extracted + "%")) return;

            // The suffix is stripped from the upper-cased name, so the lookup uses the upper-case
            // base name.
            var strippedEnv = extracted.ToUpper().Replace("_ESCAPED", "");
            var value2 = app.ResolveSetting("%" + strippedEnv + "%");
            if (string.Equals(value2, "%" + strippedEnv + "%")) return;

            app.AdditionalEnv.Add(extracted, value2);
        }

        #endregion
    }
}
