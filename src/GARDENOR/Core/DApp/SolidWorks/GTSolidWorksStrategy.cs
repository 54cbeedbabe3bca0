using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using App_SolidWorks.DApp.SolidWorks.Enums;
using Shared.DApp.Generic;
using Shared.Enums;
using Shared.Util;

namespace GARDENOR.Core.DApp.SolidWorks
{
    /// <summary>
    /// Registry and file system logic of one SolidWorks release. SetDefinition must run before any
    /// member that reads Definition. A release is registered under the key "SOLIDWORKS " plus the
    /// release below SOFTWARE\SolidWorks, the same name the user settings have under
    /// HKEY_CURRENT_USER.
    /// </summary>
    public class GTSolidWorksStrategy : IGTSolidWorksStrategy
    {
        private const string Loc = @"SOFTWARE\SolidWorks\SOLIDWORKS ";
        private const string SetupKey = "Setup";
        private const string FolderValue = "SolidWorks Folder";

        /// <summary>
        /// Stays null until ApplyLangValues runs.
        /// </summary>
        public List<GTSolidWorksLang> AllLang { get; private set; }

        /// <summary>
        /// Stays null until ApplyLangValues runs.
        /// </summary>
        public List<GTSolidWorksLang> InstalledLang { get; private set; }

        protected GTGenericSolidWorksAppDefinition Definition { get; set; }

        /// <summary>
        /// None and System are always offered; a language when the installation holds its folder
        /// (lang\&lt;name&gt;, matched without case). A missing folder leaves None and System.
        /// </summary>
        public void ApplyLangValues()
        {
            AllLang = Enum.GetValues(typeof(GTSolidWorksLang)).Cast<GTSolidWorksLang>().ToList();
            InstalledLang = new List<GTSolidWorksLang> { GTSolidWorksLang.None, GTSolidWorksLang.System };
            try
            {
                var folders = Directory.GetDirectories(Path.Combine(GetInstallDir(), "lang")).Select(Path.GetFileName).ToList();
                InstalledLang.AddRange(AllLang.Skip(2).Where(lang => folders.Exists(f => string.Equals(f, lang.GetStringAttribute(), StringComparison.OrdinalIgnoreCase))));
            }
            catch
            {
                // no language folders
            }
        }

        /// <summary>
        /// The release is a year such as "2024"; a non-numeric string throws FormatException.
        /// </summary>
        public long ConvertToComparableVersion(string version)
        {
            return int.Parse(version);
        }

        public List<GTSolidWorksLang> GetAllLangs()
        {
            return AllLang;
        }

        public long GetComparableVersion()
        {
            return ConvertToComparableVersion(Definition.Release);
        }

        public string GetExecFile()
        {
            return Path.Combine(GetExecutionDir(), Definition.Exe);
        }

        public string GetExecutionDir()
        {
            return Definition.SolidWorksFolder;
        }

        public string GetInstallDir()
        {
            return Definition.SolidWorksFolder;
        }

        public List<GTSolidWorksLang> GetInstalledLangs()
        {
            return InstalledLang;
        }

        public string GetRelease()
        {
            return Definition.Release;
        }

        public string GetVersion()
        {
            return Definition.Release;
        }

        /// <summary>
        /// Returns the installation of this release, or an empty sequence when its key or the
        /// executable is missing; never null.
        /// </summary>
        public IEnumerable<IGTAppDefinition> ReadRegistry()
        {
            var results = new List<IGTAppDefinition>();
            try
            {
                // For example release "2024" gives SOFTWARE\SolidWorks\SOLIDWORKS 2024\Setup.
                var key = GTRegistryReaderUtil.ReadLocalMachine(Loc + Definition.Release + @"\" + SetupKey);
                var folder = key?.GetValue(FolderValue)?.ToString();
                if (string.IsNullOrEmpty(folder))
                    return results;

                // A new definition of the same concrete type, which needs a public parameterless
                // constructor.
                var found = (GTGenericSolidWorksAppDefinition)Activator.CreateInstance(Definition.GetType());
                found.SolidWorksFolder = folder;

                // NEVER assume SolidWorks is installed.
                if (File.Exists(found.GetExecFile()))
                    results.Add(found);
            }
            catch
            {
                // not installed
            }

            return results;
        }

        public void SetByPath(string path)
        {
            Definition.SolidWorksFolder = path;
        }

        public void SetDefinition(GTGenericSolidWorksAppDefinition d)
        {
            Definition = d;
        }
    }
}
