/*
 * Holds the state of a SolidWorks info tab (paths, default config details, languages, license and
 * add-in data, completion flags) and lays out installation files on disk. PrepareStaffForInstall
 * mirrors the listed folders and DLLs from a source directory into a destination. It then prunes
 * the source of DLLs and top-level folders that are neither listed nor add-in names, backs up
 * specification files marked as new versions, and finally overwrites each specification file with
 * its install file. It reads AddInNames and FilesForInstall, so both must be filled before it
 * runs. Each file operation writes any exception to the debug output and goes on.
 */
using App_SolidWorks.DApp.SolidWorks.Enums;
using GARDENOR.DApp.SolidWorks.UI.ViewModel;
using GARDENOR.Shared.DApp.Generic.ViewModel;
using GARDENOR.Shared.DApp.Util;
using GARDENOR.Shared.DApp.ViewModel;
using GARDENOR.ViewModel;
using NLog;
using PostSharp.Patterns.Model;
using PostSharp.Patterns.Threading;
using Shared.Enums.ELROTRA;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace GARDENOR.Shared.DApp.SolidWorks.UI
{
    public partial class GTSolidWorksInfoViewModel : GTGenericInfoViewModel,IDisposable
    {
        public string DataDir { get; set; } = "";

        public string InstallDir { get; set; } = "";

        /// <summary>
        /// Each entry pairs an InstallFilePath that is copied over its SpecificationFilePath;
        /// entries with NewVersion set are backed up first.
        /// </summary>
        public ObservableCollection<GTopUpdateSpecParam> FilesForInstall { get; } = new ObservableCollection<GTopUpdateSpecParam>();

        public string DefaultConfigLength { get; set; } = "";

        public string DefaultConfigChangeDate { get; set; } = "";

        public string DefaultConfigDestination { get; set; } = "";

        public GTYesNo SldregExist { get; set; }
        
        public bool Work  { get; set; }

        private bool completed;
        public bool Completed 
        {
            get => completed;
            // Writing Completed also writes Completed_TabNotify, so the two agree after each set,
            // though Completed_TabNotify can still be changed on its own.
            set { completed = value; Completed_TabNotify = value; } 

        }

        public bool Completed_TabNotify { get; set; }

        public string WarningMsg { get; set; }
        
        public GTSolidWorksLicViewModel LicenseViewModel { get; set; }

        public GTGenericConfigViewModel GlobalSldregViewModel { get; private set; }

        public ObservableCollection<GTSolidWorksLang> InstalledLang { get; set; }

        public string TabTitle { get; set; } = "SolidWorks";

        public JalleMexOptionsInfo AddInInfoModel { get; set; }
       
        public ObservableCollection<GTAddOnViewModel> AddInNames { get; private set; }

        public GTSolidWorksInfoViewModel(Action<string> action) : base(action) { }

        public void SetAddInConfig()
        {
        }

        protected void PrepareStaffForInstall(string[] instFileList, string srcDir, string desDir)
        {
            if (!Directory.Exists(desDir)) Directory.CreateDirectory(desDir);
            // Equal full paths, compared case-insensitively, end the method before any copy or
            // deletion, so the source is never pruned when it is also the destination.
            if (String.Equals(Path.GetFullPath(srcDir), Path.GetFullPath(desDir), StringComparison.CurrentCultureIgnoreCase))
                return;
            var addInNames = AddInNames.Select(p => p.GTAddInComRegInfo).ToArray();

            foreach (var item in instFileList)
            {
                // An entry naming a subfolder of srcDir is copied as a whole tree; any other entry
                // is treated as a DLL base name.
                if (Directory.Exists(Path.Combine(srcDir, item)))
                {
                    IEnumerable<String> firstNotSecond = FilesForInstall.Select(p => Path.GetDirectoryName(p.SpecificationFilePath)).Except(instFileList);
                    var files = Directory.GetFiles(Path.Combine(srcDir, item), "*.*", SearchOption.AllDirectories)
                        .Except(firstNotSecond);

                    // The destination keeps the path relative to srcDir: with srcDir "C:\src",
                    // "C:\src\Tools\a.txt" becomes "\Tools\a.txt", is trimmed to "Tools\a.txt" and
                    // lands at desDir\Tools\a.txt.
                    foreach (var copy in from @sourceFile in files
                        let sourceName = sourceFile.IndexOf(srcDir) == 0
                            ? sourceFile.Substring(srcDir.Length)
                            : sourceFile
                        select new { Source = sourceFile, Destination = Path.Combine(desDir, sourceName.TrimStart('\\')) })
                    {
                        var desFile = copy.Destination;
                        try
                        {
                            // Existing destination files are kept, so a rerun copies only what is
                            // missing.
                            if (!File.Exists(desFile))
                            {
                                Directory.CreateDirectory(Path.GetDirectoryName(desFile));
                                File.Copy(copy.Source, desFile);
                            }
                        }
                        catch (Exception e)
                        {
                            Debug.WriteLine(e);
                        }
                    }
                }
                else
                {
                    var itemWithExt = item + ".dll";
                    // Item "Foo" matches the first specification path ending in "Foo.dll"; an
                    // entry with no match is skipped.
                    var firstWithHs = FilesForInstall.FirstOrDefault(p => p.SpecificationFilePath.EndsWith(itemWithExt))?.SpecificationFilePath;
                    if (firstWithHs == null) continue;
                    // Unlike the skip above, this return ends the whole method, so no pruning,
                    // backup or install copy happens.
                    if (String.Equals(Path.GetFullPath(firstWithHs), Path.GetFullPath(desDir), StringComparison.CurrentCultureIgnoreCase))
                        return;

                    var source = firstWithHs;

                    var pah = source.IndexOf(srcDir) == 0
                        ? source.Substring(srcDir.Length)
                        : source;
                    var destination = Path.Combine(desDir, pah.TrimStart('\\'));


                    try
                    {
                        // Without the overwrite flag, an existing destination throws and is left
                        // unchanged, and the destination folder must already exist.
                        File.Copy(source, destination);
                    }
                    catch (Exception e)
                    {
                        Debug.WriteLine(e);
                    }
                }
           
            }

                // A DLL survives only if its name without extension is in instFileList or
                // addInNames, compared case-sensitively; "Foo.dll" is kept when "Foo" is listed.
                Directory.GetFiles(srcDir, "*.dll", SearchOption.AllDirectories).Where(p => !instFileList.Union(addInNames).Contains(Path.GetFileNameWithoutExtension(p))).ToList().ForEach(p =>
                {
                    try
                    {
                        var inf = new FileInfo(p);
                        // The read-only flag is cleared first because File.Delete refuses
                        // read-only files.
                        if(inf.IsReadOnly) inf.IsReadOnly = false;

                        File.Delete(p);
                    }
                    catch (Exception e)
                    {
                        Debug.WriteLine(e);
                    }
                });
                //remove directory

                Directory.GetDirectories(srcDir).Where(p=> !instFileList.Contains(Path.GetFileName(p))).ToList().ForEach(p =>
                {
                    try
                    {
                        // Only top-level folders of srcDir whose name is not listed are removed,
                        // together with all their contents.
                        Directory.Delete(p, true);
                    }
                    catch (Exception e)
                    {
                        Debug.WriteLine(e);
                    }
                });

                foreach (var item in FilesForInstall)
                {
                    if (!item.NewVersion) continue;
                    // The backup folder sits beside the specification file: "C:\app\Foo.dll" with
                    // suffix "bak" gives "C:\app\bak".
                    var des = String.Join(@"\", Path.GetDirectoryName(item.SpecificationFilePath), item.BackUpSufix);


                    if (!Directory.Exists(des))
                        Directory.CreateDirectory(des);
                    try
                    {
                        // This must run before the loop below, or the backup would hold the
                        // already replaced file; an existing backup is not overwritten.
                        File.Copy(item.SpecificationFilePath, des + Path.DirectorySeparatorChar + Path.GetFileName(item.SpecificationFilePath));
                    }
                    catch (Exception e)
                    {
                        Debug.WriteLine(e);
                    }
               }


               foreach (var file in FilesForInstall)
                {
                    try
                    {
                        // Overwrite is allowed here, so each specification file is replaced by its
                        // install file.
                        File.Copy(file.InstallFilePath, file.SpecificationFilePath, true);
                    }
                    catch (Exception e)
                    {
                        Debug.WriteLine(e);
                    }
                }
        }
    }
}
