/*
 * Builds an Inventor XML settings file, either InventorCustomization.xml or
 * UserApplicationOptions.xml, by joining layered source XML files from standard, PDM, unit,
 * project and user folders plus one private user file. Derived classes set TargetConfigFile and
 * pass two predicates that decide which files in a folder count and which file-name parts become
 * tags. BeforeCopy creates the target folder and loads exclude prefixes. DoCopy refreshes the file
 * lists and writes the target only if it does not yet exist. SearchAndAnalyze runs the same search
 * but registers each file with the app's view models and collects gardenor_choose keys. The
 * file-list fields are shared state that each search refills before they are read.
 */
using ELROTRA = Shared.Enums.ELROTRA;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using CreoApp.DApp.Creo;
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.Creo;
using GARDENOR.Shared.DApp.Generic.ConfigTasks;
using GARDENOR.Shared.DApp.Inventor;
using GARDENOR.Shared.DApp.ViewModel;
using NLog;
using Shared;
using Shared.DApp.Generic;
using Shared.Enums;
using Shared.Extensions;
using Shared.Util;

namespace GARDENOR.Core.DApp.Inventor
{
    internal abstract class GTAbstractInvConfigAppenderTask : GTGenericInventorTask
    {
        /// <summary>
        /// Subfolder name joined onto the standard, project, unit and user folders to find their
        /// PDM variants.
        /// </summary>
        private const string Pdm = "PDM";
        /// <summary>
        /// Hides the base logger so messages from this class are logged under this class's name.
        /// </summary>
        protected static new readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Gets a bare file name; files it accepts, if the name has at least one dot, give their
        /// dot-separated parts after the first as tags.
        /// </summary>
        private readonly Func<string, bool> _searchTags;
        /// <summary>
        /// Gets a full path and the updated tag list, and decides whether that file is appended or
        /// analyzed; it runs only after the folder's tags have been added.
        /// </summary>
        private readonly Func<string, GTTagList, bool> _whereClause;
        /// <summary>
        /// Trimmed line prefixes from exclude.txt files; a source line whose trimmed text starts
        /// with one is written as an XML comment. ReadExcludeFile only appends to it.
        /// </summary>
        private readonly List<string> _excludeList = new();
        /// <summary>
        /// Readonly because the unit lists are cleared and refilled from every current unit folder,
        /// not replaced.
        /// </summary>
        private readonly List<string> _unitConfigFiles = new();
        private readonly List<string> _unitPdmConfigFiles = new();
        private List<string> _globalConfigFiles = new();
        private List<string> _pdmFiles = new();
        /// <summary>
        /// Rebuilt from the user config dir and file name in both DoCopy and SearchAndAnalyze, and
        /// appended last by WriteConfigFile.
        /// </summary>
        private string _privateConfigFile = string.Empty;
        /// <summary>
        /// Path of the generated file; the derived class must set it before BeforeCopy, DoCopy or
        /// SearchAndAnalyze, and WriteConfigFile only logs and returns if it is null.
        /// </summary>
        protected string TargetConfigFile;
        private List<string> _prjPdmFiles = new();
        private List<string> _projectConfigFiles = new();
        private List<string> _userConfigFiles = new();
        private List<string> _userPdmConfigFiles = new();

        protected GTAbstractInvConfigAppenderTask(
            Func<string, GTTagList, bool> whereClause,
            Func<string, bool> searchTags)
        {
            _searchTags = searchTags;
            _whereClause = whereClause;
        }


        /// <summary>
        /// The folder is created only when copying is on, but exclude prefixes are loaded either
        /// way so they are ready for AppendConfigs.
        /// </summary>
        protected void BeforeCopy(IGTBasicProject<IGTInvProject, IGTInvSystemEnvs, GTInventorLicenseContext> prj, bool copy)
        {
            string dir = Path.GetDirectoryName(TargetConfigFile);
            if (copy && !dir.DirectoryExists() && dir != null)
                Directory.CreateDirectory(dir);

            SearchExcludeFiles(prj);
        }


        /// <summary>
        /// Skips the first dot segment and checks the rest; for "base.xml" with fileType "xml" the
        /// rest is ["xml"] and the result is true, and for "base.metric.pdm.xml" the last part must
        /// equal "xml" and both "metric" and "pdm" must be enabled in tagList. The path needs at
        /// least one dot, since an empty array makes Last throw.
        /// </summary>
        protected static bool ContainsAppendix(string path, string fileType, GTTagList tagList)
        {
            string[] configKeyOrIdentifier = path.Split(new[] { '.' }).Skip(1).ToArray();
            if (configKeyOrIdentifier.Length == 1
                && string.Equals(configKeyOrIdentifier[0], fileType, StringComparison.OrdinalIgnoreCase))
                return true;
            return string.Equals(configKeyOrIdentifier.Last(), fileType, StringComparison.OrdinalIgnoreCase)
                   && configKeyOrIdentifier.Take(configKeyOrIdentifier.Count() - 1).All(tagList.IsEnabled);
        }


        protected void DoCopy(IGTBasicProject<IGTInvProject, IGTInvSystemEnvs, GTInventorLicenseContext> prj, GTInventorApp app, bool copy, bool isUiFile)
        {
            // The same isUiFile flag picks the output name, the private source file and the XML
            // root written later.
            string dataFileName = isUiFile
                ? "InventorCustomization.xml"
                : "UserApplicationOptions.xml";
            Logger.Info("{0}", new string('-', 68));
            Logger.Info("Start creating {0}", dataFileName);

            if (!copy)
            {
                Logger.Info("Copy {0} disabled.", dataFileName);
                return;
            }

            try
            {
                Logger.Info("Copy {0} enabled.", dataFileName);
                // Lists are searched again here so the write uses the current tag list and folder
                // contents.
                string projectDir = GTAppUtil.GetProjectFolder(prj.Prj.ProjectDir, "inventor");
                SearchConfigFiles((GTInventorProject)prj, projectDir);
                string privateFileName = isUiFile ? prj.SysEnv.UserCustomFile : prj.SysEnv.UserApplConfig;
                // Null settings become empty strings before ResolveSetting, so a missing dir or
                // name yields a partial path that File.Exists later rejects.
                _privateConfigFile = Path.Combine(app.ResolveSetting(prj.SysEnv.UserConfigDir ?? string.Empty),
                    app.ResolveSetting(privateFileName ?? string.Empty));

                prj.SendProgressDetail($"Creating {dataFileName}");
                // An existing target is never overwritten or merged; deleting it is the only way
                // to get it rebuilt, which is why WriteConfigFile removes a half-written file on
                // error.
                if (!File.Exists(TargetConfigFile))
                {
                    Logger.Info("Writing {0}", dataFileName);
                    WriteConfigFile(prj, app, isUiFile);
                }
                else
                {
                    Logger.Info("Skip copy {0} to {1}, found already a {0} {2}",
                        dataFileName, Path.GetDirectoryName(TargetConfigFile), TargetConfigFile);
                }
            }
            finally
            {
                // Runs even when the search or write throws, so every start line in the log has a
                // matching finish line.
                Logger.Info("Finished creating {0}", dataFileName);
                Logger.Info("");
            }
        }


        /// <summary>
        /// Registers files in the order Global, then the PDM layers when PDM is on, then Project,
        /// Unit, user folder and finally the private file, so their models exist before the view
        /// model is refreshed.
        /// </summary>
        protected void SearchAndAnalyze(IGTBasicProject<IGTInvProject, IGTInvSystemEnvs, GTInventorLicenseContext> prj, GTInventorApp app, ConcurrentBag<string> logMessages,
            string projectDir, bool isUiFile)
        {
            if (projectDir.DirectoryExists())
            {
                SearchConfigFiles((GTInventorProject)prj, projectDir);

                AnalyzeConfigFile(_globalConfigFiles, app, GTConfigProType.Global, logMessages, prj, isUiFile);
                // The four PDM layers are analyzed only for projects with PDM set to Yes; units
                // and the advanced licence further gate the unit and user layers.
                if (prj.Prj.Pdm == ELROTRA.GTYesNo.Yes)
                {
                    AnalyzeConfigFile(_pdmFiles, app, GTConfigProType.Searchmode, logMessages, prj, isUiFile);
                    AnalyzeConfigFile(_prjPdmFiles, app, GTConfigProType.ProjectSearchmode, logMessages, prj, isUiFile);
                    if (GTGlobals.UseUnits())
                        AnalyzeConfigFile(_unitPdmConfigFiles, app, GTConfigProType.UnitSearchmode, logMessages, prj,
                                          isUiFile);
                    if (GTGlobals.HasAdvExtLic)
                        AnalyzeConfigFile(_userPdmConfigFiles, app, GTConfigProType.UserSearchmode, logMessages, prj,
                                          isUiFile);
                }

                AnalyzeConfigFile(_projectConfigFiles, app, GTConfigProType.Project, logMessages, prj, isUiFile);
                if (GTGlobals.UseUnits())
                    AnalyzeConfigFile(_unitConfigFiles, app, GTConfigProType.Unit, logMessages, prj, isUiFile);
                if (GTGlobals.HasAdvExtLic)
                    AnalyzeConfigFile(_userConfigFiles, app, GTConfigProType.UserFolder, logMessages, prj, isUiFile);

                string fileName = isUiFile ? prj.SysEnv.UserCustomFile : prj.SysEnv.UserApplConfig;
                _privateConfigFile = Path.Combine(app.ResolveSetting(prj.SysEnv.UserConfigDir ?? string.Empty),
                    app.ResolveSetting(fileName ?? string.Empty));
                // The private file is analyzed only if the resolved path is non-empty and the file
                // exists.
                if (!_privateConfigFile.IsEmpty() && File.Exists(_privateConfigFile))
                {
                    var list = new List<string> { _privateConfigFile };
                    AnalyzeConfigFile(list, app, GTConfigProType.User, logMessages, prj, isUiFile);
                }

                ((GTInventorProject)prj).Model?.FillPagedSelectables();
                ((GTInventorProject)prj).Model?.AppViewModel.ReValidate(false);
            }
            else
            {
                // A missing project dir only logs an error; the file lists keep whatever an
                // earlier search left in them.
                logMessages.Add($"\tERROR: Project dir {projectDir} not found");
            }

            // The write access check on the target runs whether or not the project dir was found,
            // and it reports into the same message bag.
            TargetConfigFile.HasWriteAccessToFile(logMessages);
        }


        /// <summary>
        /// Collects the distinct choose keys found on lines holding gardenor_choose. Known keys get
        /// this file linked once. New keys are created at the position given by the customization
        /// context. The greedy groups mean at most one choose is taken from each joined line.
        /// </summary>
        private void AnalyzeChooseKeys(string[] content, JalleMexOptionsInfo model,
            JalleMexOptionsCustomizationContext customizationContext, IGTBasicProject<IGTInvProject, IGTInvSystemEnvs, GTInventorLicenseContext> prj)
        {
            string lines = string.Join("\n",
                content.Where(x => x.Contains("gardenor_choose")));

            // For a line such as x gardenor_choose{metric||on||off} y, group 1 is "metric"; "."
            // does not match the "\n" used to join lines, so no match spans two lines.
            var regex = new System.Text.RegularExpressions.Regex(
                "gardenor_choose\\{(.*)\\|\\|(.*)\\|\\|(.*)\\}");
            System.Text.RegularExpressions.MatchCollection matches = regex.Matches(lines);
            List<string> subStrings = matches.Cast<System.Text.RegularExpressions.Match>()
                .Select(m => m.Groups[1].Value).Distinct().ToList();
            foreach (string key in subStrings)
            {
                // Keys are compared by exact, case-sensitive string equality.
                var chooseKey = prj.ProjectChooseKeys.FirstOrDefault(x => x.ChooseKey == key);
                if (chooseKey != null)
                {
                    if (!chooseKey.Files.Contains(model))
                        chooseKey.AddFile(model);
                }
                else
                {
                    prj.ProjectChooseKeys.Add(new JalleMexOptionsInfo(prj, key, model,
                        customizationContext.Position));
                }
            }
        }


        private void AnalyzeConfigFile(IReadOnlyCollection<string> fileList, GTInventorApp app,
            GTConfigProType type, ConcurrentBag<string> logMessages,
            IGTBasicProject<IGTInvProject, IGTInvSystemEnvs, GTInventorLicenseContext> prj, bool isUiFile)
        {
            if (fileList.Count == 0)
            {
                // An empty list is silent unless the gardenor:debug argument was passed.
                if (!GTAbstractGlobals.CmdArgs.ContainsKey("gardenor:debug"))
                    return;
                string fileName = isUiFile
                    ? "InventorCustomization.xml"
                    : "UserApplicationOptions.xml";
                logMessages.Add($"No {type.ToString().ToLower()} {fileName} found.");
                return;
            }

            foreach (string file in fileList)
            {
                // Each file is handled on its own, so one already-known file does not stop the
                // others in the list.
                var fileInfo = new FileInfo(file);
                AnalyzeNewOrChangedXmlFile(app, prj, file, fileInfo, type, isUiFile);
            }
        }


        private void AnalyzeNewOrChangedXmlFile(GTInventorApp app,
            IGTBasicProject<IGTInvProject, IGTInvSystemEnvs, GTInventorLicenseContext> prj, string file,
            FileInfo fileInfo, GTConfigProType type, bool isUiFile)
        {
            // A file that already has a model of this type is skipped, so repeated analysis does
            // not add duplicate models.
            bool hasInfoModel = isUiFile
                ? app.FindUiInfoModel(file, fileInfo, type) != null
                : app.FindInfoModel(file, fileInfo, type) != null;
            if (hasInfoModel)
                return;

            Encoding encoding = GetFileEncoding(file);
            string[] content = file.ReadNonBlocking(encoding);
            // Project options are read from text inside XML comments, found by the "<!--" and
            // "-->" markers.
            var customizationContext = JalleMexOptionsBuilderUtil.SearchForProjectOptions(content, "<!--", "-->");
            JalleMexOptionsInfo model = isUiFile
                ? app.AddToUiViewModel((GTInventorProject)prj, type, file, customizationContext)
                : app.AddToConfigViewModel(prj, type, file, customizationContext);
            // The model may be null, in which case its content is not stored.
            model?.AddFileContent(content);
            if (customizationContext.HasChooseKeys)
                AnalyzeChooseKeys(content, model, customizationContext, prj);
            if (customizationContext.IsSelectable)
                ((GTInventorProject)prj).Model.AddToSelectableConfigViewModel(model);
            if (customizationContext.HasChooseKeys)
                ((GTInventorProject)prj).Model.AddToSelectableChooseKeys(prj.ProjectChooseKeys);
        }


        /// <summary>
        /// Writes the body of each listed file through the shared writer; the root element and
        /// declaration come from WriteConfigFile.
        /// </summary>
        private void AppendConfigs(IReadOnlyCollection<string> fileList, GTConfigProType type, GTInventorApp app,
            Stream output, TextWriter s, IGTGenericProject prj, bool isUiFile)
        {
            if (fileList == null)
                return;

            foreach (string curFile in fileList)
            {
                if (curFile == null)
                    continue;

                JalleMexOptionsInfo viewModel = isUiFile
                    ? app.GetViewModelForUiFile(type, curFile)
                    : app.GetCproViewModelForConfigFile(type, curFile);
                // Only an explicit false skips a file; a file with no view model is still
                // appended.
                if (viewModel?.EnabledConfig == false)
                {
                    Logger.Info("Config disabled by user {0}", curFile);
                    continue;
                }

                Logger.Info("Appending {0} to {1}", curFile, TargetConfigFile);
                Encoding encoding = GetFileEncoding(curFile);
                using var reader = new StreamReader(curFile, encoding);
                // Each source file's output starts with an XML comment holding its path.
                s.WriteLine("<!--           " + curFile + "           -->");
                string line;
                var stringRegex = new System.Text.RegularExpressions.Regex(
                    "gardenor_choose\\{(.*)\\|\\|(.*)\\|\\|(.*)\\}");
                while ((line = reader.ReadLine()) != null)
                {
                    const string declarationTag = "<?xml";
                    const string customizationTag = "<InventorCustomizations";
                    const string applicationTag = "<ApplicationOptions";
                    const string applicationCloseTag = "</ApplicationOptions";
                    const string customizationCloseTag = "</InventorCustomizations";
                    // Any line containing the declaration or a root open or close tag is dropped
                    // whole, so the merged file has only the single root that WriteConfigFile
                    // writes.
                    if (line.Contains(declarationTag)
                        || line.Contains(customizationTag)
                        || line.Contains(applicationTag)
                        || line.Contains(applicationCloseTag)
                        || line.Contains(customizationCloseTag))
                        continue;
                    string append = line;
                    // The line is kept but commented out, so excluded settings stay visible in the
                    // generated file.
                    if (line.Trim().StartsWith(_excludeList))
                        append = "<!-- " + line + " -->";

                    // Round-trips the line through the source encoding into UTF-8; characters the
                    // source encoding cannot represent come out as that encoding's replacement.
                    byte[] srcBytes = encoding.GetBytes(append);
                    byte[] encodedBytes = Encoding.Convert(encoding, Encoding.UTF8, srcBytes);
                    string result = Encoding.UTF8.GetString(encodedBytes);

                    // Only the first match on a line is evaluated, but Replace swaps every copy of
                    // that exact matched text. For gardenor_choose{metric||on||off}, an enabled
                    // "metric" key writes "on", and a disabled or unknown key writes "off".
                    if (viewModel?.HasChooseKeys == true && result.Contains("gardenor_choose") && stringRegex.IsMatch(result))
                    {
                        System.Text.RegularExpressions.GroupCollection matches = stringRegex.Match(result).Groups;
                        string toReplace = matches[0].Value;
                        bool chooseKeyEnabled = prj.ProjectChooseKeys
                            .FirstOrDefault(x => string.Equals(x.ChooseKey, matches[1].Value))
                            ?.EnabledConfig ?? false;
                        string substitute = chooseKeyEnabled ? matches[2].Value : matches[3].Value;
                        result = result.Replace(toReplace, substitute);
                    }

                    // Settings are resolved after choose substitution, so a chosen branch may
                    // itself contain settings to resolve.
                    s.WriteLine(app.ResolveSetting(result));
                }

                // Goes straight to the stream; since the writer uses AutoFlush, its text is
                // already flushed and this newline lands after it.
                output.WriteByte((byte)'\n');
            }
        }


        /// <summary>
        /// Tries strict UTF-8 on the whole file, then strict UTF-16 little-endian, and falls back
        /// to Encoding.Default; a pure ASCII file reports UTF-8, and a file with an odd byte count
        /// fails the UTF-16 step.
        /// </summary>
        private static Encoding GetFileEncoding(string inputFileName)
        {
            var sBuilder = new System.Text.StringBuilder();
            byte[] bytes = File.ReadAllBytes(inputFileName);
            System.Text.Decoder decoder = Encoding.UTF8.GetDecoder();
            decoder.Fallback = new System.Text.DecoderExceptionFallback();

            try
            {
                var utf8Chars = new char[decoder.GetCharCount(bytes, 0, bytes.Length, true)];
                decoder.GetChars(bytes, 0, bytes.Length, utf8Chars, 0);
                Array.ForEach(utf8Chars, c => sBuilder.Append(c));
                return Encoding.UTF8;
            }
            catch (System.Text.DecoderFallbackException)
            {
                try
                {
                    decoder = Encoding.Unicode.GetDecoder();
                    decoder.Fallback = new System.Text.DecoderExceptionFallback();
                    var utf8Chars = new char[decoder.GetCharCount(bytes, 0, bytes.Length, true)];
                    decoder.GetChars(bytes, 0, bytes.Length, utf8Chars, 0);
                    Array.ForEach(utf8Chars, c => sBuilder.Append(c));
                    return Encoding.Unicode;
                }
                catch (System.Text.DecoderFallbackException)
                {
                    return Encoding.Default;
                }
            }
        }


        /// <summary>
        /// Reads dir\exclude.txt, trimming lines and dropping blank ones and ones starting with
        /// "!"; a missing file adds nothing and read errors are swallowed.
        /// </summary>
        private void ReadExcludeFile(string dir)
        {
            string file = Path.Combine(dir, "exclude.txt");
            try
            {
                if (File.Exists(file))
                    _excludeList.AddRange(File.ReadAllLines(file)
                                              .Select(x => x.Trim())
                                              .Where(x => !x.IsEmpty() && !x.StartsWith("!")).ToList());
            }
            catch
            {
                // Ignore errors while reading exclude file
            }
        }


        /// <summary>
        /// PDM lists are refreshed only when PDM is Yes and the unit and user lists only when their
        /// gates are on; otherwise earlier contents stay and may still be read.
        /// </summary>
        private void SearchConfigFiles(GTInventorProject prj, string projectDir)
        {
            _globalConfigFiles = SearchConfigFiles(GTAppUtil.GetStandardFolder("inventor"), prj.TagList);
            if (prj.Prj.Pdm == ELROTRA.GTYesNo.Yes)
            {
                _pdmFiles = SearchConfigFiles(Path.Combine(GTAppUtil.GetStandardFolder("inventor"), Pdm),
                    prj.TagList);
                _prjPdmFiles = SearchConfigFiles(Path.Combine(projectDir, Pdm), prj.TagList);
                if (GTGlobals.UseUnits())
                {
                    _unitPdmConfigFiles.Clear();
                    var folders = GTAppUtil.GetCurrentUnitFolders("inventor");
                    foreach (string folder in folders)
                    {
                        _unitPdmConfigFiles.AddRange(SearchConfigFiles(Path.Combine(folder, Pdm), prj.TagList));
                    }
                }

                if (GTGlobals.HasAdvExtLic)
                    _userPdmConfigFiles = SearchConfigFiles(Path.Combine(GTAppUtil.GetCurrentUserFolder("inventor"), Pdm),
                        prj.TagList);
            }

            if (GTGlobals.UseUnits())
            {
                _unitConfigFiles.Clear();
                var folders = GTAppUtil.GetCurrentUnitFolders("inventor");
                foreach (string folder in folders)
                {
                    _unitConfigFiles.AddRange(SearchConfigFiles(folder, prj.TagList));
                }
            }

            if (GTGlobals.HasAdvExtLic)
                _userConfigFiles = SearchConfigFiles(GTAppUtil.GetCurrentUserFolder("inventor"), prj.TagList);

            _projectConfigFiles = SearchConfigFiles(projectDir, prj.TagList);
        }


        /// <summary>
        /// Two passes over the folder. First, file names accepted by _searchTags give their parts
        /// after the first dot as tags; for "base.metric.xml" that is "metric" and "xml". Tags
        /// already in tagList and "xml" are dropped, and the rest are added to the project's tag
        /// list. Second, files passing _whereClause are returned, sorted by the text after the last
        /// backslash. Any exception, such as a missing folder, returns an empty list.
        /// </summary>
        private List<string> SearchConfigFiles(string dir, GTTagList tagList)
        {
            try
            {
                var inputTags =
                    Directory.EnumerateFiles(dir)
                        .Where(x => _searchTags(Path.GetFileName(x)) &&
                                    Path.GetFileName(x).Split('.').Length >
                                    1)
                        .SelectMany(x => x.Substring(x.LastIndexOf(@"\", StringComparison.Ordinal) + 1).Split('.')
                                          .Skip(1)).ToList();
                inputTags.RemoveAll(tagList.Contains);
                inputTags.RemoveAll(x => string.Equals(x, "xml", StringComparison.OrdinalIgnoreCase));
                // Adds to the project's own tag list, so later folders and later calls see these
                // tags too.
                tagList.AddRange(inputTags);

                return new List<string>(Directory.EnumerateFiles(dir)
                                                 .Where(x => _whereClause(x, tagList))
                                                 .OrderBy(x => x.Substring(x.LastIndexOf(@"\", StringComparison.Ordinal) + 1)));
            }
            catch
            {
                return new List<string>(0);
            }
        }


        /// <summary>
        /// Loads standard and project exclude files, then the project and standard PDM ones only
        /// for PDM projects; all of them add to one shared list.
        /// </summary>
        private void SearchExcludeFiles(IGTBasicProject<IGTInvProject, IGTInvSystemEnvs, GTInventorLicenseContext> prj)
        {
            string projectDir = GTAppUtil.GetProjectFolder(prj.Prj.ProjectDir, "inventor");
            string dir = GTAppUtil.GetStandardFolder("inventor");
            ReadExcludeFile(dir);
            ReadExcludeFile(projectDir);
            if (prj.Prj.Pdm != ELROTRA.GTYesNo.Yes)
                return;

            string pdmPrj = Path.Combine(projectDir, Pdm);
            string pdmStandard = Path.Combine(dir, Pdm);
            ReadExcludeFile(pdmPrj);
            ReadExcludeFile(pdmStandard);
        }


        /// <summary>
        /// Writes the declaration, the root element, every enabled layer in a fixed order, then the
        /// closing root. Later layers come after earlier ones in the output.
        /// </summary>
        private void WriteConfigFile(IGTBasicProject<IGTInvProject, IGTInvSystemEnvs, GTInventorLicenseContext> prj, GTInventorApp app, bool isUiFile)
        {
            Stream outputStream = null;
            try
            {
                if (TargetConfigFile == null)
                {
                    Logger.Info("Path not valid {0}", TargetConfigFile);
                    return;
                }

                // Append mode only creates the file here, because DoCopy calls this only when the
                // target is missing; FileShare.None blocks other access while writing.
                outputStream = new FileStream(TargetConfigFile, FileMode.Append, FileAccess.Write, FileShare.None);
                using var writer = new StreamWriter(outputStream, new System.Text.UTF8Encoding(false))
                {
                    AutoFlush = true
                };
                writer.WriteLine("<?xml version=\"1.0\" encoding=\"utf-16\" standalone=\"no\" ?>");
                // The application options root carries the registry version taken from the app
                // definition.
                writer.WriteLine(isUiFile
                    ? "<InventorCustomizations RevID=\"1\">"
                    : "<ApplicationOptions Platform=\"Vista\" Version=\"" + app.AppDefinition.GetRegistryVersion() + " Production Candidate\">");
                AppendConfigs(_globalConfigFiles, GTConfigProType.Global, app, outputStream, writer, prj, isUiFile);
                if (prj.Prj.Pdm == ELROTRA.GTYesNo.Yes)
                    AppendConfigs(_pdmFiles, GTConfigProType.Searchmode, app, outputStream, writer, prj, isUiFile);
                if (GTGlobals.UseUnits())
                {
                    AppendConfigs(_unitConfigFiles, GTConfigProType.Unit, app, outputStream, writer, prj, isUiFile);
                    if (prj.Prj.Pdm == ELROTRA.GTYesNo.Yes)
                        AppendConfigs(_unitPdmConfigFiles, GTConfigProType.UnitSearchmode, app, outputStream, writer, prj, isUiFile);
                }

                AppendConfigs(_projectConfigFiles, GTConfigProType.Project, app, outputStream, writer, prj, isUiFile);
                if (prj.Prj.Pdm == ELROTRA.GTYesNo.Yes)
                    AppendConfigs(_prjPdmFiles, GTConfigProType.ProjectSearchmode, app, outputStream, writer, prj, isUiFile);
                if (GTGlobals.HasAdvExtLic)
                {
                    AppendConfigs(_userConfigFiles, GTConfigProType.UserFolder, app, outputStream, writer, prj, isUiFile);
                    if (prj.Prj.Pdm == ELROTRA.GTYesNo.Yes)
                        AppendConfigs(_userPdmConfigFiles, GTConfigProType.UserSearchmode, app, outputStream, writer, prj, isUiFile);
                }

                // The private user file is appended after all folder layers.
                if (File.Exists(_privateConfigFile))
                    AppendConfigs(new[] { _privateConfigFile }, GTConfigProType.User, app, outputStream, writer, prj, isUiFile);

                if (isUiFile)
                    writer.WriteLine("<InventorCustomizationSettings><KeyName/><KeyContents/></InventorCustomizationSettings>");
                writer.WriteLine(isUiFile
                    ? "</InventorCustomizations>"
                    : "</ApplicationOptions>");
                outputStream.WriteByte((byte)'\n');
            }
            catch (Exception e)
            {
                // A failed write disposes the stream and deletes the partial target, so the next
                // DoCopy, which skips existing files, writes it again; delete errors are only
                // logged.
                Logger.Error(e);
                if (outputStream != null)
                {
                    outputStream.Dispose();
                    try
                    {
                        File.Delete(TargetConfigFile);
                    }
                    catch (Exception deleteError)
                    {
                        Logger.Error(deleteError);
                    }
                }
            }
            finally
            {
                // Closes the stream after a normal write; disposing again after the catch path has
                // no further effect on a FileStream.
                outputStream?.Dispose();
            }
        }
    }
}
