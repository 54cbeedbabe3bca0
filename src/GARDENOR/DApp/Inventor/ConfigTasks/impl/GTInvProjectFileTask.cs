/*
 * Builds the Inventor project (.ipj) file for a run by copying a template and adding library
 * entries from the database to it. OnValidate finds the template through a fixed chain of folders,
 * sets the target path in the working directory and publishes it as app.PrjFile. OnBeforeDo then
 * creates the target directory, and OnDo searches for the template again and writes the file, so
 * OnValidate must run first to set _targetPrjFile. Writing loads the template XML, appends protein
 * libraries, project paths and Content Center libraries under their sections, creating missing
 * parent elements, and saves the result to the target.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Xml;
using App_Inventor.DApp.Inventor.Enums;
using Database.Model.Templates.System;
using Database.Model.Templates.System.Dto;
using GARDENOR.Core.DApp.Inventor;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.Inventor;
using GARDENOR.Shared.Enums;
using GARDENOR.Shared.Logging;
using NLog;
using Shared.DApp;
using Shared.DApp.Generic;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using Shared.Util;

namespace GARDENOR.DApp.Inventor.ConfigTasks.impl
{
    public class GTInvProjectFileTask : GTGenericInventorTask
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Full output path. OnValidate sets it from the working directory and the template's file
        /// name, and OnBeforeDo and WritePrjFile read it.
        /// </summary>
        private string _targetPrjFile;
        /// <summary>
        /// Template chosen by SearchPrjFile. Both OnValidate and OnDo assign it, and it can point
        /// to a Default.ipj that does not exist.
        /// </summary>
        private string _templatePrjFile;

        public override void OnBeforeDo(
            IGTBasicProject<IGTInvProject, IGTInvSystemEnvs, GTInventorLicenseContext> prj, GTInventorApp app)
        {
            // Yields null when the target has no directory part, and the null check below then
            // stops directory creation.
            var targetDir = Path.GetDirectoryName(_targetPrjFile);

            // The directory is created only when copying is enabled and the folder is missing.
            if (prj.SysEnv.CopyPrjFile == GTYesNo.Yes)
                if (!GTFileUtil.DirectoryExists(targetDir))
                    if (targetDir != null)
                        Directory.CreateDirectory(targetDir);
        }

        public override void OnDo(IGTBasicProject<IGTInvProject, IGTInvSystemEnvs, GTInventorLicenseContext> prj,
            GTInventorApp app)
        {
            Logger.Info("{0}", new string('-', 68));
            Logger.Info("Start creating project file");

            if(prj.SysEnv.CopyPrjFile == GTYesNo.Yes)
            {
                try
                {
                    Logger.Info("Copy Inventor project file enabled.");

                    // The search runs again instead of reusing the value from OnValidate, so a
                    // template added to a higher-priority folder in between is picked up.
                    _templatePrjFile = SearchPrjFile(prj, app);

                    prj.SendProgressDetail("Creating project file");

                    // An existing file at the target is left as it is; only a missing one is
                    // written from the template.
                    if (!File.Exists(_targetPrjFile))
                    {
                        Logger.Info("Writing project file");
                        WritePrjFile(prj, app);
                    }
                    else
                    {
                        Logger.Info("Skip copy project file to {0}, found already a project file {1}",
                            Path.GetDirectoryName(_targetPrjFile), _targetPrjFile);
                    }
                }
                finally
                {
                    // The closing lines are logged even when the search or the write throws; the
                    // exception still propagates.
                    Logger.Info("Finished creating project file");
                    Logger.Info("");
                }
            }
            else
            {
                Logger.Info("Copy Inventor project file disabled.");
            }
        }

        public override void OnValidate(IGTBasicProject<IGTInvProject, IGTInvSystemEnvs, GTInventorLicenseContext> prj,
            GTInventorApp app)
        {
            // Messages are collected here and handed to JalleMexLogger in one batch in the finally
            // block, so they are recorded whether or not validation succeeds.
            var collector = new ConcurrentBag<string>
            {
                "**********",
                "\tStart calculate Inventor project file"
            };

            try
            {
                _templatePrjFile = SearchPrjFile(prj, app);

                collector.Add("\tTarget of Inventor project file: startup folder");

                // Keeps the template's file name in the working directory. For example, template
                // C:\Std\Design.ipj with WorkingDir D:\Run gives D:\Run\Design.ipj.
                _targetPrjFile = Path.Combine(app.WorkingDir, Path.GetFileName(_templatePrjFile));

                app.PrjFile = _targetPrjFile;

                collector.Add("\t\tLocation " + _targetPrjFile);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                // Any failure while finding the template or building the path is logged and
                // rethrown as validation error ERR-3, with the original message attached.
                throw new GTValidationException("ERR-3", "Error during project file handling " + ex.Message, GTErrorObject.GTSeverity.Error);
            }
            finally
            {
                collector.Add("\tFinished calculate Inventor project file");
                collector.Add("**********");
                JalleMexLogger.GetInstance().AddMessage(prj.Prj.ProjectId, JalleMexType.Inventor, collector);
            }
        }

        /// <summary>
        /// Each DTO becomes one Library element under ConfiguredLibraries, appended in the order of
        /// the sequence.
        /// </summary>
        private void AddContentCenterLibs(IEnumerable<GTTblInvContentCenterLibDto> dtos, XmlDocument doc,
            GTInventorApp app)
        {
            foreach (var node in dtos.Select(libDto => CreateContentCenterLibNode(doc, libDto, app)))
                AppendChildNode(doc, node, "/InventorProject/FolderOptions/ContentCenterFolder/ContentCenterConfig/ConfiguredLibraries");
        }

        /// <summary>
        /// All project path types share the ProjectPaths element, so repeated calls append to the
        /// same parent in call order.
        /// </summary>
        private void AddProjectPathLibs(IEnumerable<GTTblInvProjectPathLibDto> dtos, XmlDocument doc,
            GTInventorApp app)
        {
            foreach (var node in dtos.Select(libDto => CreateProjectPathLibNode(doc, libDto, app)))
                AppendChildNode(doc, node, "/InventorProject/ProjectPaths");
        }

        /// <summary>
        /// rootNode names the direct child of InventorProject that receives the ProteinLibrary
        /// elements, such as AppearanceProteinLibraries.
        /// </summary>
        private void AddProteinLibs(IEnumerable<GTTblInvProteinLibDto> dtos, XmlDocument doc, string rootNode, GTInventorApp app)
        {
            foreach (var node in dtos.Select(libDto => CreateProteinLibNode(doc, libDto, app)))
                AppendChildNode(doc, node, "/InventorProject/" + rootNode);
        }

        /// <summary>
        /// Walks the path one level at a time, creates each missing level and appends toAppend to
        /// the deepest one. For "/InventorProject/ProjectPaths" the split gives "",
        /// "InventorProject" and "ProjectPaths". Level 2 tests "/InventorProject", and level 3
        /// tests "/InventorProject/ProjectPaths" and creates ProjectPaths under the node found
        /// before if it is absent.
        /// </summary>
        private void AppendChildNode(XmlDocument doc, XmlElement toAppend, string xPath)
        {
            var paths = xPath.Split('/');

            // Starts at 2 because the leading slash makes the first split element empty, so the
            // first test already covers the root name.
            var nLevel = 2;
            XmlNode previousNode = null;
            XmlNode newNode = null;
            while (nLevel <= paths.Length)
            {
                var testXPath = string.Join("/", paths, 0, nLevel);
                // The test paths are absolute, so they resolve from the document root even though
                // the query runs on DocumentElement. If the root is not named InventorProject,
                // that level is created as a child of the existing root.
                var n = doc.DocumentElement?.SelectSingleNode(testXPath);
                if (n != null)
                {
                    previousNode = n;
                    newNode = n;
                    nLevel++;
                    continue;
                }
                var toAdd = doc.CreateElement(paths[nLevel - 1]);
                if (previousNode == null)
                    doc.DocumentElement?.AppendChild(toAdd);
                else
                    previousNode.AppendChild(toAdd);
                newNode = toAdd;
                previousNode = toAdd;
                nLevel++;
            }

            // Reached when the split yields fewer than two parts, for example an empty path;
            // nothing is appended then.
            if (newNode == null) return; // it should not happen

            newNode.AppendChild(toAppend);
        }

        /// <summary>
        /// Opens the .idcl file as an SQLite database, reads the library ID and display name, and
        /// puts them with the DTO's flags into a Library element.
        /// </summary>
        private XmlElement CreateContentCenterLibNode(XmlDocument doc, GTTblInvContentCenterLibDto libDto,
            GTInventorApp app)
        {
            var libNode = doc.CreateElement("Library");
            var fullPathName = app.ResolveSetting(libDto.LibFile);

            // Both values stay empty if the file can't be opened or the rows are missing, and the
            // element is still returned with empty attributes.
            var libraryId = string.Empty;
            var displayName = string.Empty;

            try
            {
                // ContentCenterLibaryId
                var conn = new SQLiteConnection(new SQLiteConnectionStringBuilder
                {
                    DataSource = fullPathName,
                    Version = 3
                }.ToString());
                conn.Open();

                var transaction = conn.BeginTransaction();
                try
                {
                    var libraryIdCmd = new SQLiteCommand("Select OptionValue FROM KnowledgeOption WHERE OptionName='_LibraryId'", conn, transaction);
                    var libraryIdReader = libraryIdCmd.ExecuteReader();

                    // If several rows match, the last one read wins.
                    while (libraryIdReader.Read())
                    {
                        libraryId = libraryIdReader.GetString(0);
                    }

                    // ContentCenterLibaryDisplayName
                    var displayNameCmd = new SQLiteCommand("Select OptionValue FROM KnowledgeOption WHERE OptionName='_LibraryDisplayName'", conn, transaction);
                    var displayNameReader = displayNameCmd.ExecuteReader();

                    while (displayNameReader.Read())
                    {
                        displayName = displayNameReader.GetString(0);
                    }
                }
                catch (Exception ex)
                {
                    // Query errors are logged and swallowed; any value read before the failure is
                    // kept.
                    Logger.Error("{0} {1}", ex.Message, ex);
                }
                finally
                {
                    // The transaction wraps only reads, so committing just ends it, and the
                    // connection is closed even after a query error.
                    transaction.Commit();
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                // Failures to open, such as a missing file or one that is not SQLite, are only
                // logged here.
                Logger.Info("Could not read library file");
                Logger.Error(ex);
            }

            libNode.SetAttribute("DisplayName", displayName);
            libNode.SetAttribute("InternalName", libraryId);


            libNode.SetAttribute("IsReadOnly", libDto.ReadOnly ? "True" : "False");
            libNode.SetAttribute("LibraryAttachName", libDto.AttachName);
            libNode.SetAttribute("ServerName", libDto.ServerName);

            return libNode;
        }

        private XmlElement CreateProjectPathLibNode(XmlDocument doc, GTTblInvProjectPathLibDto libDto,
            GTInventorApp app)
        {
            var libNode = doc.CreateElement("ProjectPath");
            // The attribute carries the string form of the DTO's PathType.
            libNode.SetAttribute("pathtype", libDto.PathType.ToString());

            var pathNameNode = doc.CreateElement("PathName");
            var pathNode = doc.CreateElement("Path");

            pathNameNode.InnerText = libDto.PathName;
            // Only the path goes through app.ResolveSetting; PathName is copied as it is.
            pathNode.InnerText = app.ResolveSetting(libDto.LibPath);

            libNode.AppendChild(pathNameNode);
            libNode.AppendChild(pathNode);

            return libNode;
        }

        private XmlElement CreateProteinLibNode(XmlDocument doc, GTTblInvProteinLibDto libDto, GTInventorApp app)
        {
            var libNode = doc.CreateElement("ProteinLibrary");

            var pathNode = doc.CreateElement("Path");
            var proteinLibraryTypeNode = doc.CreateElement("ProteinLibraryType");
            var activeProteinLibraryNode = doc.CreateElement("ActiveProteinLibrary");

            pathNode.InnerText = app.ResolveSetting(libDto.LibPath);
            // Always the constant "4", whatever the DTO holds.
            proteinLibraryTypeNode.InnerText = "4";
            activeProteinLibraryNode.InnerText = libDto.Active ? "1" : "0";

            libNode.AppendChild(pathNode);
            libNode.AppendChild(proteinLibraryTypeNode);
            libNode.AppendChild(activeProteinLibraryNode);

            return libNode;
        }

        /// <summary>
        /// Returns the first template found in this order: project folder, current user folder
        /// (only with HasAdvExtLic), each unit folder (only when units are in use), standard
        /// folder, and finally Default.ipj in the common Inventor folder.
        /// </summary>
        private string SearchPrjFile(IGTBasicProject<IGTInvProject, IGTInvSystemEnvs,
            GTInventorLicenseContext> prj, GTInventorApp app)
        {
            var test = SearchPrjFile(GTAppUtil.GetProjectFolder(prj.Prj.ProjectDir, "inventor"));

            if (!test.IsEmpty())
                return test;

            if (GTGlobals.HasAdvExtLic)
            {
                test = SearchPrjFile(GTAppUtil.GetCurrentUserFolder("inventor"));

                if (!test.IsEmpty())
                    return test;
            }

            if (GTGlobals.UseUnits())
                foreach (var dir in GTAppUtil.GetCurrentUnitFolders("inventor"))
                {
                    test = SearchPrjFile(dir);

                    if (!test.IsEmpty())
                        return test;
                }

            test = SearchPrjFile(GTAppUtil.GetStandardFolder("inventor"));

            if (!test.IsEmpty())
                return test;

            Logger.Info("No project file found. Use Inventor Default.ipj");
            var standardFile = Path.Combine(app.AppDefinition.CommonInvFolder, "Default.ipj");
            // If even Default.ipj is missing, a warning goes to both project and app, but the path
            // is still returned, and WritePrjFile later skips writing.
            if (!File.Exists(standardFile))
            {
                prj.SetError(new GTErrorObject("ERR-0", "No template project file found.",
                    GTErrorObject.GTSeverity.Warning));
                app.SetError(new GTErrorObject("ERR-0", "No template project file found.",
                    GTErrorObject.GTSeverity.Warning));
            }

            return standardFile;
        }

        /// <summary>
        /// Returns the first *.ipj in enumeration order, which is unsorted. A missing or invalid
        /// folder throws in EnumerateFiles and an empty one makes First throw; both give an empty
        /// string, which the caller treats as not found.
        /// </summary>
        private string SearchPrjFile(string dir)
        {
            try
            {
                return Directory.EnumerateFiles(dir, "*.ipj").First();
            }
            catch
            {
                return string.Empty;
            }
        }

        private void WritePrjFile(IGTBasicProject<IGTInvProject, IGTInvSystemEnvs, GTInventorLicenseContext> prj,
            GTInventorApp app)
        {
            // Covers the fallback to a Default.ipj that does not exist; no file is written in that
            // case.
            if (!File.Exists(_templatePrjFile))
            {
                Logger.Info(
                    "Project file {0} could not be found. Skip copy project file.",
                    _templatePrjFile);
                return;
            }

            var doc = new XmlDocument();
            doc.Load(_templatePrjFile);

            var projectId = prj.Prj.ProjectId;
            var invDb = new GTInventorDatabase();

            // Sections are filled in this order. The four project path types all go into
            // ProjectPaths after any paths already in the template: Library, Workspace, Workgroup,
            // then frequently used folders.
            AddProteinLibs(invDb.GetMergedLibEntries<GTTblInvProteinLibDto>(projectId, GTInvLibType.Appearance), doc,
                "AppearanceProteinLibraries", app);
            AddProteinLibs(invDb.GetMergedLibEntries<GTTblInvProteinLibDto>(projectId, GTInvLibType.Physical), doc,
                "PhysicalProteinLibraries", app);
            AddProjectPathLibs(invDb.GetMergedLibEntries<GTTblInvProjectPathLibDto>(projectId, GTInvLibType.Library),
                doc, app);
            AddProjectPathLibs(invDb.GetMergedLibEntries<GTTblInvProjectPathLibDto>(projectId, GTInvLibType.Workspace),
                doc, app);
            AddProjectPathLibs(invDb.GetMergedLibEntries<GTTblInvProjectPathLibDto>(projectId, GTInvLibType.Workgroup),
                doc, app);
            AddProjectPathLibs(
                invDb.GetMergedLibEntries<GTTblInvProjectPathLibDto>(projectId, GTInvLibType.FrequentlyUsedFolder), doc,
                app);
            AddContentCenterLibs(
                invDb.GetMergedLibEntries<GTTblInvContentCenterLibDto>(projectId, GTInvLibType.ContentCenter), doc,
                app);

            // OnDo calls this only when the target is missing, so the save creates a new file.
            doc.Save(_targetPrjFile);
        }
    }
}
