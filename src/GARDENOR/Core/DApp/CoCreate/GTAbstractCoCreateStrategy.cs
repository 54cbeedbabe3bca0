/*
 * Finds installed SolidDesigner releases in the registry and answers version, path and language
 * queries for one modeling definition. GTModelingStrategy checks the native and WOW6432Node
 * registry views and, for each one, follows CurrentVersion to a subkey. From its values it builds
 * a new definition and keeps it only if that definition's executable exists. The abstract base
 * holds the definition being served, set through SetDefinition, and that definition must be set
 * before any Get method or ReadRegistry call. ApplyLangValues fills the all-languages and
 * installed-languages lists that the Get*Langs methods return.
 */
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.Util;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Shared.DApp.Generic;
using Shared.Extensions;
using Shared.Util;

namespace GARDENOR.Core.DApp.CoCreate
{
    public class GTModelingStrategy : GTAbstractCoCreateStrategy<GTAbstractModelingAppDefinition>
    {
        /// <summary>
        /// The same release key is checked under the 64-bit view and the 32-bit WOW6432Node view,
        /// so one install can yield up to two definitions.
        /// </summary>
        private readonly string[] _loc =
        {
            @"SOFTWARE\CoCreate\SolidDesigner\",
            @"SOFTWARE\WOW6432Node\CoCreate\SolidDesigner\"
        };

        public GTModelingStrategy(string regVersion) : base(regVersion)
        {
        }

        protected override void CreateDefinition(List<IGTAppDefinition> list)
        {
            foreach (var l in _loc)
            {
                try
                {
                    // The version key's CurrentVersion value names a sibling subkey under the same
                    // location, and that subkey holds the install details.
                    var version = l + RegVersion;
                    var r = global::Shared.Util.GTRegistryReaderUtil.ReadLocalMachine(version);
                    if (r == null)
                    {
                        // A missing key skips this view, and the next view is still read.
                        continue;
                    }

                    var currentVersion = r.GetValue("CurrentVersion").ToString();

                    //get values from subkey version
                    var r2 = global::Shared.Util.GTRegistryReaderUtil.ReadLocalMachine(l + currentVersion);
                    // Any missing value makes ToString throw on null; the catch below then skips
                    // this registry view and the loop goes on to the next one.
                    var configLang = r2.GetValue("ConfigLang").ToString();
                    var demomode = r2.GetValue("DEMOMODE").ToString();
                    var description = r2.GetValue("Description").ToString();
                    var licenseServer = r2.GetValue("LicenseServer").ToString();
                    var pathName = r2.GetValue("PathName").ToString();
                    var softwareType = r2.GetValue("SoftwareType").ToString();
                    var title = r2.GetValue("Title").ToString();

                    // Creates a fresh instance of the definition's own concrete type, which needs
                    // a public parameterless constructor; if it has none, this throws and the view
                    // is skipped.
                    var tmp = (IGTModelingDefinition) Activator.CreateInstance(Definition.GetType());
                    tmp.ConfigLang = configLang;
                    tmp.Demomode = demomode;
                    tmp.Description = description;
                    tmp.LicServer = licenseServer;
                    tmp.PathName = pathName;
                    tmp.InstallType = softwareType;
                    tmp.Title = title;
                    tmp.SoftwareVersion = currentVersion;
                    // GetExecFile goes through the new instance's own strategy, so this checks
                    // PathName joined with that definition's Exe.
                    if (File.Exists(tmp.GetExecFile())) list.Add(tmp);
                }
                catch
                {
                    //release is not installed
                }
            }
        }

        public override long ConvertToComparableVersion(string version)
        {
            var parts = version.Split('.');
            if (parts.Length != 4) return 0;

            return int.Parse(parts[0]) * 1000000 +
                   int.Parse(parts[1]) * 10000 +
                   int.Parse(parts[2]) * 100 +
                   int.Parse(parts[3]);
        }

        public override long GetComparableVersion()
        {
            return ConvertToComparableVersion(Definition.Release);
        }

        public override string GetExecFile()
        {
            return Path.Combine(GetExecutionDir(), Definition.Exe);
        }

        public override string GetExecutionDir()
        {
            return Definition.PathName;
        }

        public override string GetInstallDir()
        {
            return Definition.PathName;
        }

        public override string GetRelease()
        {
            return Definition.SoftwareVersion?.Substring(0, 4);
        }

        public override string GetVersion()
        {
            return Definition.SoftwareVersion?.Substring(0, 4);
        }

        /// <summary>
        /// Reads the file version of binx64\SolidDesigner.exe under the given folder, which must
        /// exist, and stores it with the folder as PathName through reflection.
        /// </summary>
        public void SetByPath(string path)
        {
            SetProperty(Definition, nameof(Definition.SoftwareVersion),
                FileVersionInfo.GetVersionInfo(Path.Combine(path, "binx64", "SolidDesigner.exe")).FileVersion);
            SetProperty(Definition, nameof(Definition.PathName), path);
        }
    }

    public abstract class GTAbstractCoCreateStrategy<D> : IGTCoCreateStrategy where D : IGTCoCreateDefinition
    {
        public abstract long ConvertToComparableVersion(string version);
        public abstract long GetComparableVersion();
        public abstract string GetExecFile();
        public abstract string GetExecutionDir();
        public abstract string GetInstallDir();
        public abstract string GetRelease();
        public abstract string GetVersion();
        /// <summary>
        /// Stays null until ApplyLangValues runs.
        /// </summary>
        public List<string> AllLang { get; protected set; }
        protected D Definition { get; set; }
        public List<string> InstalledLang { get; protected set; }
        public string RegVersion { get; }
        protected abstract void CreateDefinition(List<IGTAppDefinition> list);

        protected GTAbstractCoCreateStrategy(string regVersion)
        {
            RegVersion = regVersion;
        }

        /// <summary>
        ///     Sets the lang values which can be selected in comparison to the installed lang values.
        /// </summary>
        /// <param name="corpDir">The project property Corp Directory.</param>
        /// <param name="siteDir">The project property Site Directory.</param>
        public void ApplyLangValues(string corpDir, string siteDir)
        {
            // Both lists are assigned before any directory is read, so an exception swallowed
            // below, such as a missing personality folder, leaves the base entries plus whatever
            // was already added.
            try
            {
                AllLang = new List<string>()
                {
                    "",
                    "Ced_Lang_System",
                    "Ced_Lang_English",
                    "Ced_Lang_German",
                    "Ced_Lang_Italian",
                    "Ced_Lang_French",
                    "Ced_Lang_Spanish",
                    "Ced_Lang_Japanese"
                };

                // The empty, system and English entries are always offered; the other languages
                // are added only when a matching folder is found.
                InstalledLang = new List<string>(8)
                {
                    string.Empty,
                    "Ced_Lang_System",
                    "Ced_Lang_English"
                };

                var dirs = Directory.GetDirectories(Path.Combine(GetInstallDir(), "personality"));
                AddLangValues(dirs);

                // The corp and site directories are listed as given, without resolving settings or
                // relative paths.
                if (!corpDir.IsEmpty())
                {
                    var dirsC = Directory.GetDirectories(corpDir);
                    AddLangValues(dirsC);
                }

                if (!siteDir.IsEmpty())
                {
                    var dirsS = Directory.GetDirectories(siteDir);
                    AddLangValues(dirsS);
                }
            }
            catch
            {
            }
        }

        public List<string> GetInstalledLangs()
        {
            return InstalledLang;
        }

        public List<string> GetAllLangs()
        {
            return AllLang;
        }

        /// <summary>
        /// Each call builds a new list, so every call reads the registry again.
        /// </summary>
        public IEnumerable<IGTAppDefinition> ReadRegistry()
        {
            List<IGTAppDefinition> list = new List<IGTAppDefinition>();
            CreateDefinition(list);
            return list;
        }

        public void SetDefinition(IGTCoCreateDefinition d)
        {
            // Throws InvalidCastException if the definition is not of type D.
            Definition = (D) d;
        }

        protected static void SetProperty(IGTCoCreateDefinition obj, string propName, string value)
        {
            // Non-public properties are found too. A name that does not exist is silently ignored,
            // and the property must accept a string.
            var p = obj.GetType().GetProperty(propName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (p != null)
                p.SetValue(obj, value, null);
        }

        private void AddLangValues(string[] dirs)
        {
            // Folder names are matched case-insensitively, and unknown names are skipped.
            // Duplicates are not added, so "German" in personality and "german" in the corp dir
            // give one Ced_Lang_German entry.
            foreach (var l in dirs.Select(Path.GetFileName))
            {
                switch (l.ToLower())
                {
                    case "german":
                        if (!InstalledLang.Contains("Ced_Lang_German"))
                            InstalledLang.Add("Ced_Lang_German");
                        break;
                    case "french":
                        if (!InstalledLang.Contains("Ced_Lang_French"))
                            InstalledLang.Add("Ced_Lang_French");
                        break;
                    case "italian":
                        if (!InstalledLang.Contains("Ced_Lang_Italian"))
                            InstalledLang.Add("Ced_Lang_Italian");
                        break;
                    case "spanish":
                        if (!InstalledLang.Contains("Ced_Lang_Spanish"))
                            InstalledLang.Add("Ced_Lang_Spanish");
                        break;
                    case "japanese":
                        if (!InstalledLang.Contains("Ced_Lang_Japanese"))
                            InstalledLang.Add("Ced_Lang_Japanese");
                        break;
                    default:
                        continue;
                }
            }
        }
    }
}
