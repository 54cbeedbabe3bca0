/*
 * Reads the local-machine registry to find an installed schematics application and returns a list
 * with at most one definition. ReadRegistry picks the layout. If the 64-bit product key exists,
 * NewStrategy reads values from its last subkey. Otherwise OldStrategy looks under the 32-bit key
 * and goes two levels down, taking the last subkey each time. In both cases a definition is added
 * only when InstallDir, Release and Shipcode are all present, and any exception leaves the list as
 * it stood.
 */
using Microsoft.Win32;
using Shared.DApp.Generic;
using Shared.Util;
using System.Collections.Generic;
using System.Linq;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.Schematics;

// ReSharper disable once CheckNamespace
namespace GARDENOR.Core.DApp.Schematics
{
    /// <summary>
    /// Creo Schematics registry builder.
    /// </summary>
    // ReSharper disable once RedundantNameQualifier
    internal class GTSchematicsDefinitionBuilder : GTAutoProjectDefinitionBuilder
    {
        /// <summary>
        /// Value names read from the chosen version subkey by both strategies.
        /// </summary>
        private const string InstallDir = "InstallDir";
        /// <summary>
        /// Path under the 32-bit view of the registry; only OldStrategy reads it.
        /// </summary>
        private const string Key = @"SOFTWARE\WOW6432Node\PTC\PTC Creo Schematics";
        private const string Key64 = @"SOFTWARE\PTC\PTC Creo Schematics";
        private const string Release = "Release";
        private const string Shipcode = "Shipcode";

        /// <returns> List of Creo Definitions</returns>
        protected override List<IGTAppDefinition> DoCreate()
        {
            return ReadRegistry();
        }

        /// <summary>
        /// Reads the layout under the 64-bit key, where the version subkey holds the InstallDir,
        /// Release and Shipcode values directly. It adds at most one definition.
        /// </summary>
        private static void NewStrategy(List<IGTAppDefinition> list)
        {
            var productsKey = GTRegistryReaderUtil.ReadLocalMachine(Key64);
            if (productsKey == null)
                return;

            var names = productsKey.GetSubKeyNames();
            if (names.Length == 0)
                return;

            // The last name in the array from GetSubKeyNames is the one version read; for names
            // {"4.0", "5.0"} it reads "5.0".
            var name = names.Last();

            var versionKey = GTRegistryReaderUtil.ReadLocalMachine(Key64 + "\\" + name);
            var definition = new GTSchematicsAppDefinition();
            // A missing version key shows up as an exception here; ReadRegistry's catch absorbs it
            // and returns the list unchanged.
            var installDirObj = versionKey.GetValue(InstallDir);
            var releaseObj = versionKey.GetValue(Release);
            var shipObj = versionKey.GetValue(Shipcode);
            // All three values are required; if any one is missing, nothing is added.
            if (installDirObj == null || releaseObj == null || shipObj == null)
                return;

            // Values are stored as their string form, whatever their registry type.
            definition.InstallPath = installDirObj.ToString();
            definition.Shipcode = shipObj.ToString();
            definition.SchematicsRelease = releaseObj.ToString();
            list.Add(definition);
        }

        private static void OldStrategy(ICollection<IGTAppDefinition> list)
        {
            var productsKey = GTRegistryReaderUtil.ReadLocalMachine(Key);
            if (productsKey == null)
                return;

            var names = productsKey.GetSubKeyNames();
            if (names.Length == 0)
                return;

            // The first level picks the last subkey under Key. Below it, the last release subkey
            // holds the three values.
            var name = names.Last();


            var releases = GTRegistryReaderUtil.ReadLocalMachine(@"SOFTWARE\WOW6432Node\PTC\PTC Creo Schematics\" + name)
                .GetSubKeyNames();
            // An empty second level ends the search with nothing added.
            if (releases.Length == 0)
                return;

            var versionKey = GTRegistryReaderUtil.ReadLocalMachine(@"SOFTWARE\WOW6432Node\PTC\PTC Creo Schematics\" + name +
                                                                   @"\" + releases.Last());
            var definition = new GTSchematicsAppDefinition();
            var installDirObj = versionKey.GetValue(InstallDir);
            var releaseObj = versionKey.GetValue(Release);
            var shipObj = versionKey.GetValue(Shipcode);
            if (installDirObj == null || releaseObj == null || shipObj == null)
                return;

            definition.InstallPath = installDirObj.ToString();
            definition.Shipcode = shipObj.ToString();
            definition.SchematicsRelease = releaseObj.ToString();
            list.Add(definition);
        }

        private static List<IGTAppDefinition> ReadRegistry()
        {
            var list = new List<IGTAppDefinition>();
            try
            {
                // The 64-bit key's mere presence decides the layout. OldStrategy is not tried when
                // that key exists, even if NewStrategy adds nothing.
                var productsKey = GTRegistryReaderUtil.ReadLocalMachine(Key64);
                if (productsKey == null)
                    OldStrategy(list);
                else
                    NewStrategy(list);
            }
            catch
            {
                //ignored
            }

            // After any registry exception the list holds only what was added before the throw, so
            // here it is empty or holds one entry.
            return list;
        }
    }
}
