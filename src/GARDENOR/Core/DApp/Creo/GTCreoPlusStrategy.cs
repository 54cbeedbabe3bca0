/*
 * Finds per-user Creo+ installs in the local programs folder, fills definitions from that folder
 * layout through reflection, and writes the .psf start file. ReadRegistry and SetByPath both
 * derive paths from the install folder and read Release from the product version of xtop.exe under
 * Common Files. ConvertToComparableVersion turns that release string into a number, which
 * IsHigherThan and IsLowerThan compare. Definition must be assigned through SetDefinition before
 * any method here runs, since each one reads it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Api.DApp.Creo;
using Shared.DApp.Generic;
using Shared.Enums;

// ReSharper disable RedundantOverride
namespace GARDENOR.Core.DApp.Creo
{
    /// <summary>
    /// Represents the strategy for Creo+ installations found in the user's local programs directory.
    /// </summary>
    internal class GTCreoPlusStrategy : GTAbstractCreoStrategy
    {
        #region Details

        public override long ConvertToComparableVersion(string version)
        {
            var splitted = version.Split('.');

            if (splitted.Length != 4)
                return 0;

            int sum;

            sum = int.Parse(splitted[0]) * 100000000 + int.Parse(splitted[1]) * 10000000 + int.Parse(splitted[2]) * 1000000;

            var part3 = splitted[3].Split(new[] { '_' });
            // Only the text before a space in the fourth part is parsed, so a trailing label after
            // the number is ignored.
            var part4 = part3[0].Split(new[] { ' ' });
            sum += int.Parse(part4[0]) * 100000;

            // The underscore suffix is added only when exactly one underscore is present; a suffix
            // that is not numeric is ignored through TryParse.
            if (part3.Length != 2)
                return sum;

            return int.TryParse(part3[1], out var result) ? sum + result : sum;
        }

        public override long GetComparableVersion()
        {
            return ConvertToComparableVersion(Definition.Release);
        }

        public override string GetProeRelease() => "creo" + Definition.Release.Substring(0, 2);

        public override string GetWtTemplate()
        {
            return "GARDENOR.Resources.db3_creo9.vm";
        }

        public override IEnumerable<IGTAppDefinition> ReadRegistry()
        {
            var list = new List<IGTAppDefinition>();

            // Looks for per-user installs under %LOCALAPPDATA%\Programs\PTC\Creo, reached from the
            // roaming AppData folder by going up one level. This method does not read the
            // registry. A missing folder yields an empty list.
            var programsDir = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "..", "Local", "Programs", "PTC", "Creo");
            if (!Directory.Exists(programsDir))
                return list;
            var dirs = Directory.EnumerateDirectories(programsDir);

            // The filter checks the full path, so "CreoPlus_" may appear anywhere in it.
            foreach (var subKeyName in dirs.Where(x => x.Contains("CreoPlus_")))
            {
                // Any failure, such as a missing xtop.exe, skips only that folder. No Validate
                // check is applied here, unlike the registry reader in the base class.
                try
                {
                    // Creating the same concrete type as the assigned Definition keeps each found
                    // entry of the same product family.
                    var foundDefinition = (IGTCreoDefinition)Activator.CreateInstance(Definition.GetType(), Definition.AppId);

                    SetProperty(foundDefinition, nameof(IGTCreoDefinition.CommonFilesLocation), Path.Combine(subKeyName, "Common Files"));
                    // InstallDir and InstallLocation both point to the subfolder named by the app
                    // type attribute, under which the base class expects bin and text.
                    SetProperty(foundDefinition, nameof(IGTCreoDefinition.InstallDir), Path.Combine(subKeyName, Definition.AppId.GetApplicationTypeAttribute()));
                    SetProperty(foundDefinition, nameof(IGTCreoDefinition.InstallLocation), Path.Combine(subKeyName, Definition.AppId.GetApplicationTypeAttribute()));
                    SetProperty(foundDefinition, nameof(IGTCreoDefinition.DisplayName), "PTC " + Definition.AppId.GetStringAttribute());
                    SetProperty(foundDefinition, nameof(IGTCreoDefinition.Release), FileVersionInfo.GetVersionInfo(Path.Combine(subKeyName, "Common Files", "x86e_win64", "obj", "xtop.exe")).ProductVersion);

                    list.Add((IGTAppDefinition)foundDefinition);
                }
                catch
                {
                }
            }

            var tmp = list as IEnumerable<IGTAppDefinition>;
            return tmp;
        }

        /// <summary>
        /// Applies the same folder layout as ReadRegistry to the assigned Definition. Exceptions
        /// are not caught here.
        /// </summary>
        public override void SetByPath(string path)
        {
            SetProperty(Definition, nameof(IGTCreoDefinition.CommonFilesLocation), Path.Combine(path, "Common Files"));
            SetProperty(Definition, nameof(IGTCreoDefinition.InstallDir), Path.Combine(path, Definition.AppId.GetApplicationTypeAttribute()));
            SetProperty(Definition, nameof(IGTCreoDefinition.InstallLocation), Path.Combine(path, Definition.AppId.GetApplicationTypeAttribute()));
            SetProperty(Definition, nameof(IGTCreoDefinition.DisplayName), "PTC " + Definition.AppId.GetStringAttribute());
            SetProperty(Definition, nameof(IGTCreoDefinition.Release), FileVersionInfo.GetVersionInfo(Path.Combine(path, "Common Files", "x86e_win64", "obj", "xtop.exe")).ProductVersion);
        }

        public override void WritePsfKey(GTCreoApp app, string gardenorPsf)
        {
            // The file is overwritten, not appended, and written as ASCII.
            using (TextWriter writer = new StreamWriter(gardenorPsf, false, System.Text.Encoding.ASCII, 65536))
            {
                writer.WriteLine("// PTC - PSF file: gardenor");
                writer.WriteLine("//");
                writer.WriteLine("PRODUCT=" + app.AppDefinition.GetName());
                writer.WriteLine($"DESC=Creo - GENIUS TOOLS Starter {typeof(App).Assembly.GetName().Version}");
                if (app.AppDefinition.Shipcode != null)
                    writer.WriteLine("SHIPCODE=" + app.AppDefinition.Shipcode);
                writer.WriteLine("CREO_COMMON_FILES=" + app.AppDefinition.GetCommonsDirRelative());
                writer.WriteLine("//");
                // Differs from the base class's older .psf only in pointing MECH_LP at
                // applications\simulate.
                writer.WriteLine(@"ENV=MECH_LP=%PRO_DIRECTORY%\applications\simulate");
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
