using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Api.DApp.Creo;
using Api.Enums.ELROTRA;
using Shared;
using Shared.DApp.Generic;
using Shared.Extensions;
using Shared.Util;
using Microsoft.Win32;

namespace GARDENOR.Core.DApp.Creo
{
    /// <summary>
    /// Base strategy shared by the per-release Creo strategies. Most members read from Definition,
    /// so SetDefinition must be called before any of them or they throw on a null Definition.
    /// </summary>
    public abstract class GTAbstractCreoStrategy : IGTCreoStrategy
    {
        #region Symbols

        protected const string Hklm = @"HKEY_LOCAL_MACHINE\";
        /// <summary>
        /// Registry roots to search under HKLM, with the 32-bit view (WOW6432Node) listed before
        /// the native one, each with and without the "PTC " prefix on the product key name.
        /// </summary>
        protected readonly string[] Loc = {@"SOFTWARE\WOW6432Node\PTC\", @"SOFTWARE\WOW6432Node\PTC\PTC ", @"SOFTWARE\PTC\", @"SOFTWARE\PTC\PTC " };

        #endregion


        /// <summary>
        /// Turns a release string into a single number so that releases can be compared with plain
        /// relational operators.
        /// </summary>
        public abstract long ConvertToComparableVersion(string version);

        public abstract long GetComparableVersion();

        public abstract void SetByPath(string path);

        public abstract string GetWtTemplate();

        public abstract IEnumerable<IGTAppDefinition> ReadRegistry();

        public abstract void WritePsfKey(GTCreoApp app, string gardenorPsf);


        public List<GTCreoLangId> AllLang { get; protected set; }

        /// <summary>
        /// The <see cref="GTGenericCreoAppDefinition"/> assigned to this strategy.
        /// </summary>
        protected GTGenericCreoAppDefinition Definition { get; set; }

        public List<GTCreoLangId> InstalledLang { get; protected set; }

        public virtual string GetCommonsDirRelative()
        {
            // Both paths go through Uri so that MakeRelativeUri can produce a path such as
            // "../Common Files". The result is escaped, so spaces come back as %20 and are
            // restored below. Other escaped characters stay escaped.
            var from = new Uri(Definition.InstallDir);
            var to = new Uri(Definition.CommonFilesLocation);

            var path = from.MakeRelativeUri(to);

            return path.ToString().Replace("%20", " ");
        }

        public void ApplyLangValues()
        {
            try
            {
                // AllLang always holds every enum value, whatever is installed.
                var allLang = Enum.GetValues(typeof(GTCreoLangId)).Cast<GTCreoLangId>();
                AllLang = allLang.ToList();

                // Languages are taken from the subfolder names of InstallDir\text. If that folder
                // is missing, the exception is swallowed, and AllLang may be set while InstallLang
                // keeps its previous value.
                var installed = Directory.GetDirectories(Path.Combine(Definition.InstallDir, "text"));
                // None and System are always offered, even when no language folder exists.
                InstalledLang = new List<GTCreoLangId>(13) { GTCreoLangId.None, GTCreoLangId.System };

                // Folder names are matched case-insensitively. Unknown folders are ignored, and
                // the Contains checks keep a language from being added twice.
                foreach (var directoryName in installed.Select(Path.GetFileName))
                    switch (directoryName.ToLower())
                    {
                        case "chinese_cn":
                            if (InstalledLang.Contains(GTCreoLangId.ChinesiseSimple))
                                break;

                            InstalledLang.Add(GTCreoLangId.ChinesiseSimple);
                            break;

                        case "chinese_tw":
                            if (InstalledLang.Contains(GTCreoLangId.Chinesise))
                                break;

                            InstalledLang.Add(GTCreoLangId.Chinesise);
                            break;

                        case "french":
                            if (InstalledLang.Contains(GTCreoLangId.France))
                                break;

                            InstalledLang.Add(GTCreoLangId.France);
                            break;

                        case "german":
                            if (InstalledLang.Contains(GTCreoLangId.German))
                                break;

                            InstalledLang.Add(GTCreoLangId.German);
                            break;

                        case "italian":
                            if (InstalledLang.Contains(GTCreoLangId.Italian))
                                break;

                            InstalledLang.Add(GTCreoLangId.Italian);
                            break;

                        case "japanese":
                            if (InstalledLang.Contains(GTCreoLangId.Japanise))
                                break;

                            InstalledLang.Add(GTCreoLangId.Japanise);
                            break;

                        case "korean":
                            if (InstalledLang.Contains(GTCreoLangId.Corean))
                                break;

                            InstalledLang.Add(GTCreoLangId.Corean);
                            break;

                        case "portuguese_br":
                            if (InstalledLang.Contains(GTCreoLangId.Portuguese))
                                break;

                            InstalledLang.Add(GTCreoLangId.Portuguese);
                            break;

                        case "russian":
                            if (InstalledLang.Contains(GTCreoLangId.Russian))
                                break;

                            InstalledLang.Add(GTCreoLangId.Russian);
                            break;

                        case "spanish":
                            if (InstalledLang.Contains(GTCreoLangId.Spanish))
                                break;

                            InstalledLang.Add(GTCreoLangId.Spanish);
                            break;

                        case "usascii":
                            if (InstalledLang.Contains(GTCreoLangId.English))
                                break;

                            InstalledLang.Add(GTCreoLangId.English);
                            break;
                    }


                // Sorting by the enum's numeric value gives a stable order that does not depend on
                // the order the directories are listed in.
                InstalledLang = InstalledLang.OrderBy(x => (int)x).ToList();
            }
            catch
            {
            }
        }

        public string GetCreoStartString(string psf, bool borrow, string commandArgs)
        {
            string arguments;
            try
            {
                // If reading the process's own command-line arguments fails, the script gets no
                // extra arguments.
                arguments = GTAbstractGlobals.CmdArgs.FilteredArgsAsString(":");
            }
            catch
            {
                arguments = string.Empty;
            }

            // Explicit commandArgs replace the process arguments rather than being appended to
            // them.
            if (!commandArgs.IsEmpty()) arguments = commandArgs;

            // A borrow run calls the executable with "-borrow" and no psf or extra arguments. A
            // normal run passes the psf first. In both cases %* forwards the batch script's own
            // arguments.
            return borrow ? 
                       "call \"" + GetExecFile() + "\" -borrow pro_wait %*" : 
                       "call \"" + GetExecFile() + "\"  \"" + psf + "\" pro_wait " + arguments + " %*";
        }

        /// <summary>
        /// Resolved relative to the install folder as a sibling "Common Files" folder, not through
        /// CommonFilesLocation.
        /// </summary>
        public string GetPfPlStatus() => Path.Combine(GetInstallDir(), "..", "Common Files", "x86e_win64", "obj", "plpf_status.exe");


        public virtual string GetExecFile() => Path.Combine(GetExecutionDir(), Definition.Exe);

        public virtual string GetExecutionDir() => Path.Combine(Definition.InstallDir, "bin");

        /// <summary>
        /// A shortcut to the <see cref="GTGenericCreoAppDefinition"/> .<see cref="GTGenericCreoAppDefinition.InstallDir"/> to prevent multiple calls.
        /// <para>
        /// Gets the path where the <see cref="GTGenericCreoAppDefinition"/> is located.
        /// </para>
        /// </summary>
        public virtual string GetInstallDir() => Definition.InstallDir;

        /// <summary>
        /// A shortcut to the <see cref="GTGenericCreoAppDefinition"/> .<see cref="GTGenericCreoAppDefinition.Release"/> to prevent multiple calls.
        /// <para>
        /// Gets the major release of this Creo installation prefixed with "creo".
        /// </para>
        /// </summary>
        public virtual string GetProeRelease() => "creo" + Definition.Release.Split('.')[0];

        /// <summary>
        /// A shortcut to the <see cref="GTGenericCreoAppDefinition"/>.<see cref="GTGenericCreoAppDefinition.InstallDir"/> to prevent multiple calls.
        /// <para>
        /// Gets the path of the specified "PSF" file. (.psf)
        /// </para>
        /// </summary>
        /// <param name="psf">The filename of the .psf file.</param>
        public virtual string GetPsfFile(string psf) => Path.Combine(GetExecutionDir(), psf);

        /// <summary>
        /// A shortcut to the <see cref="GTGenericCreoAppDefinition"/> .<see cref="GTGenericCreoAppDefinition.Release"/> to prevent multiple calls.
        /// <para>
        /// Gets the release of this Creo installation in the format of <see cref="string"/>.
        /// </para>
        /// </summary>
        public virtual string GetRelease() => Definition.Release;

        /// <summary>
        /// A shortcut to the <see cref="GTGenericCreoAppDefinition"/>.<see cref="GTGenericCreoAppDefinition.CommonFilesLocation"/> to prevent multiple calls.
        /// <para>
        /// Gets the path of the text directory, containing the installed languages.
        /// </para>
        /// </summary>
        public virtual string GetTextDir() => Path.Combine(Definition.CommonFilesLocation, "text");

        /// <summary>
        /// A shortcut to the <see cref="GTGenericCreoAppDefinition"/> .<see cref="GTGenericCreoAppDefinition.Release"/> to prevent multiple calls or get <see cref="GTGenericCreoAppDefinition.Shipcode"/>.
        /// <para>
        /// Gets the version of this Creo installation in the format of <see cref="string"/>.
        /// </para>
        /// </summary>
        public virtual string GetVersion() => Definition.Shipcode.IsEmpty() ? GetRelease() : Definition.Shipcode;

        /// <summary>
        /// Assigns the specified <see cref="GTGenericCreoAppDefinition"/> the "<c>this</c>" instance of <see cref="GTAbstractCreoStrategy"/>.
        /// </summary>
        /// <param name="definition">The <see cref="GTGenericCreoAppDefinition"/> to assign.</param>
        public void SetDefinition(GTGenericCreoAppDefinition definition) => Definition = definition;

        /// <summary>
        /// Gets the languages installed for this Creo installation.
        /// </summary>
        public List<GTCreoLangId> GetInstalledLangs() => InstalledLang;

        /// <summary>
        /// Gets all languages supported by Creo.
        /// </summary>
        public List<GTCreoLangId> GetAllLangs() => AllLang;

        #region Protected members

        /// <summary>
        /// Reads the specified subkeys from the specified Windows registry directory and sets each value found as a property of a new definition.
        /// <para>If the read values are valid through <see cref="Validate(IGTCreoDefinition)"/>, they will be added to the given <see cref="ICollection{T}"/>.</para>
        /// </summary>
        /// <param name="list">The <see cref="List{T}"/> to add valid <see cref="IGTAppDefinition"/> to.</param>
        /// <param name="regPath">The path to the Windows registry location to read.</param>
        /// <param name="subKeyNames">The subkeys to read from <paramref name="regPath"/>.</param>
        protected void ApplyRegistryValues(ICollection<IGTAppDefinition> list, string regPath, IEnumerable<string> subKeyNames)
        {
            // One candidate definition is built per subkey. Only candidates that pass Validate are
            // added, so subkeys with missing folders or executables are dropped silently.
            foreach (var subKeyName in subKeyNames)
            {
                if (subKeyName is null)
                    continue;

                // Creates the same concrete definition type as the current one, with the same
                // AppId. That type must have a constructor that takes the AppId.
                var foundDefinition = (IGTCreoDefinition)Activator.CreateInstance(Definition.GetType(), Definition.AppId);
                // The key is opened once here only so that its value names can be listed. Each
                // value is then read again through the full HKLM path.
                var subKey = GTRegistryReaderUtil.ReadLocalMachine(regPath + @"\" + subKeyName + @"\");

                var filtered = Hklm + regPath + @"\" + subKeyName + @"\";

                // Every registry value whose name matches a property name fills that property.
                // Values with no matching property are ignored.
                foreach (var valueName in subKey.GetValueNames())
                {
                    var keyValue = GTRegistryReaderUtil.GetKeyValue(filtered, valueName);
                    SetProperty(foundDefinition, valueName, keyValue);
                }

                if (Validate(foundDefinition))
                    list.Add((IGTAppDefinition)foundDefinition);
            }
        }

        /// <summary>
        /// Sets a property (<paramref name="propName"/>) of an object (<paramref name="obj"/>) to the specified
        /// <paramref name="value"/>.
        /// </summary>
        /// <param name="obj">The object to set.</param>
        /// <param name="propName">The name of the property.</param>
        /// <param name="value">The value to set.</param>
        protected static void SetProperty(IGTCreoDefinition obj, string propName, string value)
        {
            // Non-public properties are also found, so registry values can fill setters that
            // callers cannot reach. Only string properties can take the value.
            var prop = obj.GetType().GetProperty(propName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
            if (prop != null)
                prop.SetValue(obj, value, null);
        }

        /// <summary>
        /// Validates the values in the given <paramref name="foundDefinition"/> by checking whether the
        /// <see cref="IGTCreoDefinition.CommonFilesLocation"/> exists and whether <see cref="IGTCreoDefinition.Exe"/> exists.
        /// </summary>
        protected static bool Validate(IGTCreoDefinition foundDefinition) => GTFileUtil.DirectoryExists(foundDefinition.CommonFilesLocation) && File.Exists(foundDefinition.GetExecFile());

        /// <summary>
        /// Writes an old .psf file (pre-Creo) to the specified location.
        /// </summary>
        /// <param name="app">The <see cref="GTCreoApp"/> to write the .psf file for.</param>
        /// <param name="gardenorPsf">The full path where to place the .psf file to.</param>
        protected void WriteOldPsfKey(GTCreoApp app, string gardenorPsf)
        {
            // The file is always overwritten and written as ASCII, so any non-ASCII characters in
            // names or paths are replaced.
            using (TextWriter writer = new StreamWriter(gardenorPsf, false, Encoding.ASCII, 65536))
            {
                writer.WriteLine("// PTC - PSF file: gardenor");
                writer.WriteLine("//");
                writer.WriteLine("PRODUCT=" + app.AppDefinition.GetName());
                writer.WriteLine($"DESC=Creo - GENIUS TOOLS Starter {typeof(App).Assembly.GetName().Version}");
                // The SHIPCODE line is skipped only for null. An empty shipcode is still written
                // as "SHIPCODE=".
                if (app.AppDefinition.Shipcode != null)
                    writer.WriteLine("SHIPCODE=" + app.AppDefinition.Shipcode);
                // CREO_COMMON_FILES is written relative to the install folder.
                writer.WriteLine("CREO_COMMON_FILES=" + app.AppDefinition.GetCommonsDirRelative());
                writer.WriteLine("//");
                writer.WriteLine(@"ENV=MECH_LP=%PRO_DIRECTORY%\mech");
                writer.WriteLine(@"ENV=MECH_HOME=%MECH_LP%\%PRO_MACHINE_TYPE%");
                writer.WriteLine(@"RUN=""%MECH_LP%\install\nt\pro_mech_env.bat""");
                writer.WriteLine(@"RUN=""%PRO_DIRECTORY%\%PRO_MACHINE_TYPE%\nms\nmsd.exe"" -noservice -timeout %NMSD_TIMEOUT% &");
                writer.WriteLine(@"RUN=""%PRO_DIRECTORY%\%PRO_MACHINE_TYPE%\obj\xtop.exe""");
                writer.WriteLine(@"// USER - PSF");
                writer.WriteLine(@"// Add User specific environment or run applications below here");
            }
        }

        #endregion
    }
}
