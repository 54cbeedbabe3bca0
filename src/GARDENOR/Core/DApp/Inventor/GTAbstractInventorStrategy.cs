/*
 * Finds Inventor installations in the registry and answers path, version and language questions
 * for the one definition a strategy serves. Most getters read that definition, so SetDefinition
 * must run before them. ReadRegistry passes a fresh list to CreateDefinition. The concrete
 * GTInventorStrategy fills it by reading the install folders of one registry version, and keeps
 * the result only if the executable exists there. ApplyLangValues derives the language lists from
 * the subfolders of the install folder, and SetByPath writes a folder into the definition through
 * reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using App_Inventor.DApp.Inventor.Enums;
using Shared.DApp.Generic;
using Shared.Util;

namespace GARDENOR.Core.DApp.Inventor
{
    public abstract class GTAbstractInventorStrategy :  IGTInventorStrategy
    {
        /// <summary>
        /// regVersion is the text appended to "RegistryVersion" in the registry key path that
        /// CreateDefinition reads.
        /// </summary>
        protected GTAbstractInventorStrategy(string regVersion)
        {
            RegVersion = regVersion;
        }

        /// <summary>
        /// AllLang and InstalledLang stay null until ApplyLangValues has run, and the getters
        /// return them as they are.
        /// </summary>
        public List<GTInventorLang> AllLang { get; protected set; }     
        protected GTGenericInventorAppDefinition Definition { get; set; }                            
        public List<GTInventorLang> InstalledLang{ get; protected set; }
        public string RegVersion { get; }

        public abstract long ConvertToComparableVersion(string version);       

        public virtual string GetExecFile()
        {
            return Path.Combine(GetExecutionDir(), Definition.Exe);
        }

        /// <summary>
        /// The read-only executable is looked up under a fixed name in the same execution folder as
        /// the main executable.
        /// </summary>
        public string GetReadOnlyExecFile()
        {
            return Path.Combine(GetExecutionDir(), "InvRO.exe");
        }

        public virtual string GetExecutionDir()
        {
            return Definition.InventorFolder;
        }

        public virtual string GetInstallDir()
        {
            return Definition.InventorFolder;
        }

        public abstract long GetComparableVersion();

        public virtual string GetRelease()
        {
            return Definition.Release;
        }

        public string GetRegistryVersion()
        {
            return RegVersion;
        }

        public virtual string GetVersion()
        {
            return GetRelease();
        }

        public List<GTInventorLang> GetInstalledLangs()
        {
            return InstalledLang;
        }

        public List<GTInventorLang> GetAllLangs()
        {
            return AllLang;
        }
        

        /// <summary>
        /// Each call returns a new list. With GTInventorStrategy it holds at most one definition,
        /// and none when the key or a value is missing or the executable is absent.
        /// </summary>
        public IEnumerable<IGTAppDefinition> ReadRegistry()
        {
            List<IGTAppDefinition> results = new List<IGTAppDefinition>();
            CreateDefinition(results);
            return results;
        }

        public void SetDefinition(GTGenericInventorAppDefinition d)
        {
            Definition = d;
        }
        /// <summary>
        /// AllLang is set before the folder is read. If reading the folder throws, AllLang is
        /// filled but InstalledLang keeps its earlier value, which is null on a first call.
        /// </summary>
        public void ApplyLangValues()
        {
            try
            {
                var all = Enum.GetValues(typeof(GTInventorLang)).Cast<GTInventorLang>();
                AllLang = all.ToList();

                var directories = Directory.GetDirectories(Definition.InventorFolder);
                var dirNames = directories.Select(Path.GetFileName);

                // None and System are always present. The capacity of 15 fits these two plus the
                // thirteen languages the switch can add.
                InstalledLang = new List<GTInventorLang>(15) { GTInventorLang.None, GTInventorLang.System };
                // Folder names are matched case-insensitively, so "DEU" and "enu" add German and
                // English. Unknown names are skipped, and the Contains checks keep each language
                // only once.
                foreach (var langAbbrev in dirNames)
                    switch (langAbbrev.ToLower())
                    {
                        case "enu":
                            if (!InstalledLang.Contains(GTInventorLang.English))
                                InstalledLang.Add(GTInventorLang.English);
                            break;
                        case "deu":
                            if (!InstalledLang.Contains(GTInventorLang.German))
                                InstalledLang.Add(GTInventorLang.German);
                            break;
                        case "ita":
                            if (!InstalledLang.Contains(GTInventorLang.Italian))
                                InstalledLang.Add(GTInventorLang.Italian);
                            break;
                        case "fra":
                            if (!InstalledLang.Contains(GTInventorLang.French))
                                InstalledLang.Add(GTInventorLang.French);
                            break;
                        case "esp":
                            if (!InstalledLang.Contains(GTInventorLang.Spanish))
                                InstalledLang.Add(GTInventorLang.Spanish);
                            break;
                        case "ptb":
                            if (!InstalledLang.Contains(GTInventorLang.Portuguese))
                                InstalledLang.Add(GTInventorLang.Portuguese);
                            break;
                        case "csy":
                            if (!InstalledLang.Contains(GTInventorLang.Czech))
                                InstalledLang.Add(GTInventorLang.Czech);
                            break;
                        case "plk":
                            if (!InstalledLang.Contains(GTInventorLang.Polish))
                                InstalledLang.Add(GTInventorLang.Polish);
                            break;
                        case "rus":
                            if (!InstalledLang.Contains(GTInventorLang.Russian))
                                InstalledLang.Add(GTInventorLang.Russian);
                            break;
                        case "jpn":
                            if (!InstalledLang.Contains(GTInventorLang.Japanese))
                                InstalledLang.Add(GTInventorLang.Japanese);
                            break;
                        case "kor":
                            if (!InstalledLang.Contains(GTInventorLang.Korean))
                                InstalledLang.Add(GTInventorLang.Korean);
                            break;
                        case "chs":
                            if (!InstalledLang.Contains(GTInventorLang.ChineseSimple))
                                InstalledLang.Add(GTInventorLang.ChineseSimple);
                            break;
                        case "cht":
                            if (!InstalledLang.Contains(GTInventorLang.ChineseTraditional))
                                InstalledLang.Add(GTInventorLang.ChineseTraditional);
                            break;
                    }
                // Sorting by the enum's numeric value makes the result independent of the order in
                // which the folders are listed.
                InstalledLang = InstalledLang.OrderBy(x => (int)x).ToList();
            }
            catch
            {
                // Ignored
            }
                
            
        }
        public abstract void SetByPath(string path);

        protected abstract void CreateDefinition(List<IGTAppDefinition> list);
        /// <summary>
        /// The property is looked up by name on the runtime type of obj, public or not. An unknown
        /// name is silently ignored, because prop is then null.
        /// </summary>
        protected static void SetProperty(IGTInventorDefinition obj, string propName, string value)
        {
            var prop = obj.GetType().GetProperty(propName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            prop?.SetValue(obj, value, null);
        }
    }

    public class GTInventorStrategy : GTAbstractInventorStrategy
    {
        private readonly string _loc = @"SOFTWARE\Autodesk\Inventor";

        public GTInventorStrategy(string regVersion) : base(regVersion)
        {
        }

        protected override void CreateDefinition(List<IGTAppDefinition> list)
        {
            try
            {
                // For example, RegVersion "27" reads SOFTWARE\Autodesk\Inventor\RegistryVersion27
                // under the local machine. A missing key ends the search with no result.
                var path = _loc + @"\RegistryVersion" + RegVersion;
                var key = GTRegistryReaderUtil.ReadLocalMachine(path);
                if (key == null)
                    return;

                // If either value is missing, ToString is called on null and throws. The catch
                // below turns this into no result.
                var invLocation = key.GetValue("InventorLocation").ToString();
                var commonInvFolder = key.GetValue("CommonAdskInvFolder").ToString();

                // A new instance of the definition's runtime type is created through Activator, so
                // that type needs a public parameterless constructor. The found folders go on this
                // new instance, not on the definition the strategy serves.
                var did = (IGTInventorDefinition)Activator.CreateInstance(Definition.GetType());
                did.InventorFolder = invLocation;
                did.CommonInvFolder = commonInvFolder;

                // NEVER assume Inventor is installed.
                if (File.Exists(did.GetExecFile()))
                    list.Add(did);
            }
            catch
            {
                // Ignored
            }
        }

        /// <summary>
        /// The version must be a plain integer, for example "2024" gives 2024. Anything else makes
        /// int.Parse throw to the caller.
        /// </summary>
        public override long ConvertToComparableVersion(string version)
        {
            return int.Parse(version);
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
            return Definition.InventorFolder;
        }

        public override string GetInstallDir()
        {
            return Definition.InventorFolder;
        }

        public override string GetRelease()
        {
            return Definition.Release;
        }

        public override string GetVersion()
        {
            return Definition.Release;
        }

        /// <summary>
        /// Only the install folder changes; the release set at construction stays as it is.
        /// </summary>
        public override void SetByPath(string path)
        {
            SetProperty(Definition, "InventorFolder", path);
        }
    }
}
