/*
 * Finds Inventor add-in files (*.addin) in the configured Gardenor folders and copies them into
 * one of Inventor's add-in folders, optionally deleting the user's existing add-ins first.
 * OnValidate works out the version-dependent folders and the copy target from the Inventor release
 * and the project settings. It then scans Inventor's own add-in folders into lists on the app,
 * scans the Gardenor folders, and parses each file it finds into _addInProjectOptions. OnBeforeDo
 * deletes the per-user add-ins that this scan recorded, and OnDo copies each collected add-in
 * whose file name is not yet in the target, rewriting its startup flag on the way. OnBeforeDo and
 * OnDo read _targetDir, _userDirDependent and _addInProjectOptions, which only OnValidate fills,
 * so validation has to run first.
 */
using GARDENOR.ViewModel;
using System.Collections.Concurrent;
using GARDENOR.Shared.DApp.Generic.ConfigTasks;
using GARDENOR.Shared.DApp.ViewModel;
using GARDENOR.Shared.Logging;
using NLog;
using Database.Model.Templates.System;
using GARDENOR.Core.DApp.Inventor;
using GARDENOR.Shared.DApp.Creo;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.Inventor;
using Shared.DApp;
using Shared.DApp.Generic;
using Shared.Enums.ELROTRA;
using Shared.License;
using Shared.Sync;
using Shared.Util;
using System;
using App_Inventor.DApp.Inventor.Enums;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using GARDENOR.Shared.DApp.Generic.App;
using Shared;
using System.Collections.ObjectModel;

namespace GARDENOR.DApp.Inventor.ConfigTasks.impl;

/// <summary>
/// Task implementation for copying Inventor add-ins.
/// </summary>
public class GTInventorAddInTask : GTGenericInventorTask
{
    /// <summary>
    /// Paths of the add-in files found by the last scan, in search order. Each
    /// SearchAddInFiles(prj, dir) call clears and refills it, and the same instance is handed to
    /// app.GardenorAddIns.
    /// </summary>
    private readonly List<string> _addInFiles = [];

    /// <summary>
    /// Collects one options entry for each analyzed add-in file. CopyAddIns walks it to decide what
    /// to write, so the entries added in OnValidate drive the copy in OnDo.
    /// </summary>
    private readonly GTGenericConfigViewModel _addInProjectOptions =
        new GTGenericConfigViewModel(new ObservableCollection<GTAddOnViewModel>());

    /// <summary>
    /// The version-independent folders are fixed at construction: the all-users one under common
    /// application data, the per-user one under roaming application data. Only the per-user one can
    /// become the copy target.
    /// </summary>
    private readonly string _allUserDirIndependent = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Autodesk", "Inventor Addins");
    private readonly string _userDirIndependent = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Autodesk", "ApplicationPlugins");

    /// <summary>
    /// Name of the subfolder searched for PDM add-ins when the project has PDM enabled.
    /// </summary>
    private const string Pdm = "PDM";
    /// <summary>
    /// These three are set in OnValidate from the Inventor release and the location setting, and
    /// are null until then.
    /// </summary>
    private string _allUserDirDependent;
    private string _targetDir;
    private string _userDirDependent;

    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Task Part before doing the modification
    /// </summary>
    public override void OnBeforeDo(IGTBasicProject<IGTInvProject, IGTInvSystemEnvs, GTInventorLicenseContext> prj, GTInventorApp app)
    {
        // #Delete AddIns if enabled
        if (prj.SysEnv.DelAddInsIndependent == GTYesNo.Yes &&
            app.UserAddInsIndependent.Any())
        {
            // Each entry is an *.addin path that SearchInvEnvironment collected recursively during
            // validation, so files in subfolders of the per-user independent folder are deleted as
            // well.
            foreach (var addIn in app.UserAddInsIndependent)
            {
                Logger.Info("Deleting {0}", addIn);
                GTFileUtil.Delete(addIn, true, false);
            }
        }
        else
        {
            // Logged both when deletion is switched off and when the scan found nothing to delete.
            Logger.Info("Skip deleting add-ins in {0}", _userDirIndependent);
        }

        // delete all depending add-ins
        if (prj.SysEnv.DelAddInsDependent == GTYesNo.Yes &&
            app.UserAddInsDependent.Any())
        {
            foreach (var addIn in app.UserAddInsDependent)
            {
                Logger.Info("Deleting {0}", addIn);
                GTFileUtil.Delete(addIn, true, false);
            }
        }
        else
        {
            // As above, this is reached when deletion is off or the list is empty. The folder
            // shown comes from the last OnValidate.
            Logger.Info("Skip deleting add-ins in {0}", _userDirDependent);
        }
    }

    /// <summary>
    /// Task Part for performing the modification
    /// </summary>
    public override void OnDo(IGTBasicProject<IGTInvProject, IGTInvSystemEnvs, GTInventorLicenseContext> prj, GTInventorApp app)
    {
        Logger.Info("{0}", new string('-', 68));
        Logger.Info("Start copying add-ins");
        if (prj.SysEnv.CopyAddIns != GTYesNo.Yes)
        {
            Logger.Info("Copy add-ins disabled.");
            return;
        }

        try
        {
            Logger.Info("Copy add-ins enabled.");


            // Rescans the Gardenor folders, which also refills the list shared with
            // app.GardenorAddIns. The copy itself uses the options analyzed during validation, not
            // this new list.
            var projectDir = GTAppUtil.GetProjectFolder(prj.Prj.ProjectDir, "inventor");
            SearchAddInFiles((GTInventorProject)prj, projectDir);

            CopyAddIns(prj);
        }
        finally
        {
            // Runs whether the copy finished or threw, so the log shows where the section ends;
            // exceptions still propagate to the caller.
            Logger.Info("Finished copying add-ins");
            Logger.Info("");
        }
    }

    /// <summary>
    /// Validate project net relevent changes
    /// </summary>
    public override void OnValidate(IGTBasicProject<IGTInvProject, IGTInvSystemEnvs, GTInventorLicenseContext> prj, GTInventorApp app)
    {
        // Messages are collected here and handed to JalleMexLogger in one batch from the finally
        // block, so they reach it even when validation fails.
        ConcurrentBag<string> logMessages =
        [
            "**********",
            "\tStart calculate inventor add-ins"
        ];
        try
        {
            var release = app.GetRelease();

            // For a release value R the edition is "Inventor R" or "Inventor Read-only Mode R",
            // which gives per-user folders such as <roaming app data>\Autodesk\Inventor R\Addins.
            var edition = prj.Prj.UseReadOnlyMode == GTYesNo.Yes ? "Inventor Read-only Mode " + release : "Inventor " + release;

            _allUserDirDependent = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Autodesk", edition, "Addins");
            _userDirDependent = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Autodesk", edition, "Addins");

            // Any setting other than Independent targets the per-user version-dependent folder.
            // The all-users folders are only scanned, never written to.
            if (prj.SysEnv.AddInLocation == GTInvAddInLocation.Independent)
            {
                logMessages.Add("\tTarget of add-ins: APPDATA, version independent");
                _targetDir = _userDirIndependent;
            }
            else
            {
                logMessages.Add("\tTarget of add-ins: APPDATA, version dependent");
                _targetDir = _userDirDependent;
            }

            logMessages.Add("\t\tAdd-ins location " + _targetDir);

            // The target is created during validation, so the copy in OnDo writes into a folder
            // that already exists.
            if (!GTFileUtil.DirectoryExists(_targetDir))
            {
                Directory.CreateDirectory(_targetDir);
            }

            var projectDir = GTAppUtil.GetProjectFolder(prj.Prj.ProjectDir, "inventor");

            // Clears the selectable pages before re-analysis so entries from an earlier validation
            // are not kept next to the new ones; null pages are skipped.
            foreach (ObservableCollection<JalleMexOptionsInfo> selectablePropPage in ((GTInventorProject)prj).Model
                         .SelectableConfigProsPaged)
            {
                selectablePropPage?.Clear();
            }

            // Inventor's own folders are scanned before the Gardenor ones, and the per-user
            // results are what OnBeforeDo deletes.
            SearchInvEnvironment(app);

            SearchGardenorEnvironment(prj, app, logMessages, projectDir);
        }
        catch (Exception ex)
        {
            Logger.Error(ex);
            // Any failure, including the directory creation above, is reported as validation error
            // ERR-3 with the original message appended.
            throw new GTValidationException(
                "ERR-3",
                "Error during add-in file handling " + ex.Message,
                GTErrorObject.GTSeverity.Error);
        }
        finally
        {
            logMessages.Add("\tFinished calculate inventor add-ins");
            logMessages.Add("**********");
            JalleMexLogger.GetInstance().AddMessage(prj.Prj.ProjectId, JalleMexType.Inventor, logMessages);
        }
    }


    private void AnalyzeAddInFile(ConcurrentBag<string> logMessages,
        IGTBasicProject<IGTInvProject, IGTInvSystemEnvs, GTInventorLicenseContext> prj)
    {
        // When nothing was found, a note is logged only if the gardenor:debug command-line key is
        // present; otherwise this step stays silent.
        if (_addInFiles.Count == 0)
        {
            if (GTAbstractGlobals.CmdArgs.ContainsKey("gardenor:debug"))
            {
                logMessages.Add("No add-in found.");
            }
            return;
        }

        foreach (var addInFile in _addInFiles)
        {
            var fileInfo = new FileInfo(addInFile);
            AnalyzeNewOrChangedAddInFile(prj, addInFile, fileInfo);
        }
    }


    private void AnalyzeNewOrChangedAddInFile(IGTBasicProject<IGTInvProject, IGTInvSystemEnvs, GTInventorLicenseContext> prj,
        string file, FileInfo fileInfo)
    {
        // The encoding is detected from the raw bytes so the content is read with the same
        // decoding that WriteAddInFile later uses for this file.
        var encoding = GetFileEncoding(file);

        var fileContent = GTFileUtil.ReadNonBlocking(file, encoding);

        // Project options are searched for inside XML comment delimiters in the file content.
        JalleMexOptionsCustomizationContext ctx = JalleMexOptionsBuilderUtil.SearchForProjectOptions(
            fileContent,
            "<!--",
            "-->",
            Array.Empty<string>());

        var projectOptions = _addInProjectOptions.Add(
            prj,
            new GTFileInfo(fileInfo),
            ctx);

        projectOptions.AddFileContent(fileContent);

        // Only add-ins marked selectable reach the selectable view model. WriteAddInFile uses the
        // same flag to decide whether to rewrite LoadOnStartUp.
        if (ctx.IsSelectable)
        {
            ((GTInventorProject)prj).Model.AddToSelectableConfigViewModel(projectOptions);
        }
    }

    private void CopyAddIns(IGTBasicProject<IGTInvProject, IGTInvSystemEnvs, GTInventorLicenseContext> prj)
    {
        // Null entries are skipped. The target name is the source file name, so when two sources
        // share a name the first one written wins and the later ones fail the existence check.
        foreach (var addinInfo in
                 _addInProjectOptions.Where(x => x != null))
        {
            prj.SendProgressDetail("Copy " + addinInfo.FileName);
            var targetFile = Path.Combine(_targetDir, addinInfo.FileName);
            // Existing files are never overwritten, so an add-in already in the target keeps its
            // content unless OnBeforeDo deleted it.
            if (!File.Exists(targetFile))
            {
                Logger.Info("Write {0}", targetFile);

                WriteAddInFile(targetFile, addinInfo);
            }
            else
            {
                Logger.Info("Skip copy {0} to {1}, found already a {0} in {1}", addinInfo.FileName,
                    _targetDir);
            }
        }
    }

    /// <summary>
    /// Tries strict decoders in turn: UTF-8, then UTF-16 little-endian, then falls back to
    /// Encoding.Default when both reject the bytes. Example: a file of only ASCII bytes is valid
    /// UTF-8, so UTF8 is returned; a lone 0xE4 byte is invalid UTF-8 and moves on to the UTF-16
    /// attempt.
    /// </summary>
    private static Encoding GetFileEncoding(string inputFileName)
    {
        var sb = new StringBuilder();
        Encoding encoding;
        var buffer = File.ReadAllBytes(inputFileName);

        var decoder = Encoding.UTF8.GetDecoder();
        // The exception fallback makes invalid byte sequences throw instead of being replaced, and
        // that throw is what triggers the next attempt.
        decoder.Fallback = new DecoderExceptionFallback();

        try
        {
            // Passing flush as true makes an incomplete sequence at the end of the buffer go to
            // the fallback as well.
            char[] chars = new char[decoder.GetCharCount(buffer, 0, buffer.Length, true)];
            decoder.GetChars(buffer, 0, buffer.Length, chars, 0);
            Array.ForEach(chars, c => sb.Append(c));

            encoding = Encoding.UTF8;
        }
        catch (DecoderFallbackException)
        {
            try
            {
                decoder = Encoding.Unicode.GetDecoder();
                decoder.Fallback = new DecoderExceptionFallback();

                char[] chars = new char[decoder.GetCharCount(buffer, 0, buffer.Length, true)];
                decoder.GetChars(buffer, 0, buffer.Length, chars, 0);
                Array.ForEach(chars, c => sb.Append(c));

                encoding = Encoding.Unicode;
            }
            catch (DecoderFallbackException)
            {
                encoding = Encoding.Default;
            }
        }

        return encoding;
    }

    /// <summary>
    /// Lists *.addin files in dir, either top level only or recursively, ordered by the text after
    /// the last backslash, so files sort by name regardless of their subfolder. Any error, such as
    /// a missing or unreadable folder, yields an empty list.
    /// </summary>
    private static List<string> SearchAddInFiles(string dir, bool onlyTopDir)
    {
        List<string> list;

        try
        {
            var files = Directory.EnumerateFiles(dir, "*.addin", onlyTopDir ? SearchOption.TopDirectoryOnly : SearchOption.AllDirectories)
                .OrderBy(x => x.Substring(x.LastIndexOf("\\", StringComparison.Ordinal) + 1));
            list = new List<string>(files);
        }
        catch
        {
            list = new List<string>(0);
        }

        return list;
    }

    /// <summary>
    /// Builds _addInFiles in a fixed order: the standard inventor folder first; then, for PDM
    /// projects, the PDM subfolders of the standard, project, unit and user folders; then the unit
    /// folders; then the user folder when the extended license is present; and last the project
    /// folder. Each folder contributes only its top-level files.
    /// </summary>
    private void SearchAddInFiles(GTInventorProject prj, string projectDir)
    {
        _addInFiles.Clear();

        _addInFiles.AddRange(SearchAddInFiles(GTAppUtil.GetStandardFolder("inventor"), true));

        if (prj.Prj.Pdm == GTYesNo.Yes)
        {
            _addInFiles.AddRange(SearchAddInFiles(Path.Combine(GTAppUtil.GetStandardFolder("inventor"), Pdm),
                true));

            _addInFiles.AddRange(SearchAddInFiles(Path.Combine(projectDir, Pdm),
                true));

            if (GTGlobals.UseUnits())
            {
                foreach (string unitDir in GTAppUtil.GetCurrentUnitFolders("inventor"))
                {
                    _addInFiles.AddRange(SearchAddInFiles(Path.Combine(unitDir, Pdm),
                        true));
                }
            }

            if (GTGlobals.HasAdvExtLic)
                _addInFiles.AddRange(SearchAddInFiles(
                    Path.Combine(GTAppUtil.GetCurrentUserFolder("inventor"), Pdm), true));
        }

        if (GTGlobals.UseUnits())
        {
            foreach (string unitDir in GTAppUtil.GetCurrentUnitFolders("inventor"))
            {
                _addInFiles.AddRange(SearchAddInFiles(unitDir, true));
            }
        }

        if (GTGlobals.HasAdvExtLic)
            _addInFiles.AddRange(SearchAddInFiles(GTAppUtil.GetCurrentUserFolder("inventor"), true));

        _addInFiles.AddRange(SearchAddInFiles(projectDir, true));
    }

    private void SearchGardenorEnvironment(IGTBasicProject<IGTInvProject, IGTInvSystemEnvs, GTInventorLicenseContext> prj, GTInventorApp app, ConcurrentBag<string> logMessages,
        string projectDir)
    {
        // When the project folder is missing, nothing is scanned or analyzed and only an error
        // line is logged; validation does not fail.
        if (GTFileUtil.DirectoryExists(projectDir))
        {
            SearchAddInFiles((GTInventorProject)prj, projectDir);

            // The same list instance is shared, so a later SearchAddInFiles call, which clears and
            // refills it, also changes app.GardenorAddIns.
            app.GardenorAddIns = _addInFiles;

            // Analysis runs on the fresh list before the model's paged selectables are refilled
            // and revalidated, so the pages pick up this run's selectable add-ins.
            AnalyzeAddInFile(logMessages, prj);
            ((GTInventorProject)prj).Model?.FillPagedSelectables();
            ((GTInventorProject)prj).Model?.AppViewModel.ReValidate(true);
        }
        else
        {
            logMessages.Add("\tERROR: Project dir " + projectDir + " not found");
        }
    }

    /// <summary>
    /// Scans all four Inventor folders recursively. OnBeforeDo deletes only the two per-user lists;
    /// the all-users lists are only stored on app.
    /// </summary>
    private void SearchInvEnvironment(GTInventorApp app)
    {
        app.AllUserAddInsDependent = SearchAddInFiles(_allUserDirDependent, false);
        app.AllUserAddInsIndependent = SearchAddInFiles(_allUserDirIndependent, false);

        app.UserAddInsDependent = SearchAddInFiles(_userDirDependent, false);
        app.UserAddInsIndependent = SearchAddInFiles(_userDirIndependent, false);
    }

    /// <summary>
    /// Writes a copy of the add-in to targetFile: a fixed XML declaration first, then the source
    /// lines with any XML declaration dropped. For selectable add-ins the LoadOnStartUp line is
    /// replaced by one built from EnabledConfig, or inserted before the line holding &lt;/Addin&gt;
    /// when the source has none. Errors are logged and swallowed, so one failing add-in does not
    /// stop CopyAddIns.
    /// </summary>
    private void WriteAddInFile(string targetFile, JalleMexOptionsInfo addIn)
    {
        // always write with no BOM
        Stream writer = null;
        try
        {
            writer = new FileStream(targetFile, FileMode.Append,
                FileAccess.Write, FileShare.None);
            using (StreamWriter sw = new StreamWriter(writer, new UTF8Encoding(false))
                       { AutoFlush = true })
            {
                var encoding = GetFileEncoding(addIn.FileInfo.FullName);
                using (StreamReader sr = new StreamReader(addIn.FileInfo.FullName, encoding))
                {
                    string line;
                    var written = false;
                    // Example: EnabledConfig true gives the line <LoadOnStartUp>1</LoadOnStartUp>,
                    // and false gives 0 in its place.
                    var loadOnStartUp = addIn.EnabledConfig ? 1 : 0;
                    var startUpLineToBeWritten = string.Format("<LoadOnStartUp>{0}</LoadOnStartUp>", loadOnStartUp);
                    // first write the always needed line
                    sw.WriteLine("<?xml version=\"1.0\" encoding=\"utf-16\" standalone=\"no\" ?>");

                    while ((line = sr.ReadLine()) != null)
                    {
                        var fileBytes = encoding.GetBytes(line);
                        var utf8Bytes = Encoding.Convert(encoding,
                            Encoding.UTF8,
                            fileBytes);
                        var str = Encoding.UTF8.GetString(utf8Bytes);

                        // should not happen, but skip anyway
                        if (str.Contains("<?xml")) continue;

                        // The whole source line is replaced, so any other text on it, indentation
                        // included, is dropped; written records that the flag is already present.
                        if (addIn.IsSelectable &&
                            str.Contains("<LoadOnStartUp>"))
                            {
                            str = startUpLineToBeWritten;
                            written = true;
                        }

                        // Without a LoadOnStartUp line earlier in the file, the flag line goes
                        // just before the line containing </Addin>.
                        if (addIn.IsSelectable &&
                            str.Contains("</Addin>") && !written) sw.WriteLine(startUpLineToBeWritten);

                        sw.WriteLine(str);
                    }
                    // A raw line-feed byte goes straight to the file stream. AutoFlush has already
                    // pushed all the text through, so the byte lands after the last line.
                    writer.WriteByte(0x0A);
                }
            }
        }
        catch (Exception ex)
        {
            Logger.Error(ex);
        }
        finally
        {
            // Covers the case where the StreamWriter was never created; disposing a FileStream
            // again after the writer closed it has no effect.
            writer?.Dispose();
        }
    }
}
