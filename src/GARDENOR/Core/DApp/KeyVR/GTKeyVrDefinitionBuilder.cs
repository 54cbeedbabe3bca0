/*
 * Discovers KeyVR in the 32-bit local-machine registry hive under the Luxion key and turns it into
 * at most one app definition. ReadRegistry collects subkeys whose names begin with "KeyVR" and
 * picks the highest numeric suffix. It then opens the subkey named from that number and requires
 * five path values to be present. Any missing key, missing value or exception gives an empty list,
 * so nothing gets registered.
 */
using GARDENOR.Shared.DApp.Generic;
using Microsoft.Win32;
using Shared.DApp.Generic;
using Shared.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARDENOR.Core.DApp.KeyVR {

    /// <summary>
    /// Constructs and registers the <see cref="GTGenericKeyVrAppDefinition"/> when a KeyVR installation exists on the machine.
    /// Otherwise no <see cref="GTGenericKeyVrAppDefinition"/> will be registered.
    /// </summary>
    internal class GTKeyVrDefinitionBuilder : GTAutoProjectDefinitionBuilder {

        #region Private Members

        /// <summary>
        /// Registry value names read from the chosen version subkey; all five must exist for a
        /// definition to be returned.
        /// </summary>
        private const string BinFolder = "BinFolder";

        private const string BinName = "BinName";

        private const string InstallDir = "InstallDir";

        /// <summary>
        /// Parent key searched for version subkeys, relative to the local-machine hive.
        /// </summary>
        private const string Key = @"Software\Luxion";

        private const string ResourceFolder = "ResourceFolder";

        private const string Resources = "Resources";

        #endregion Private Members

        #region Protected Methods

        protected override List<IGTAppDefinition> DoCreate() {
            return ReadRegistry();
        }

        #endregion Protected Methods

        #region Private Methods

        private static List<IGTAppDefinition> ReadRegistry() {
            List<IGTAppDefinition> result = [];

            try {
                // The prefix match ignores case. A missing parent key yields null through the
                // conditional call and is treated the same as finding no subkeys.
                string[]? foundKeys = GTRegistryReaderUtil.Read32BitHiveLocalMachine(Key)?.GetSubKeyNames().Where(x => x.StartsWith("KeyVR", StringComparison.OrdinalIgnoreCase)).ToArray();

                if (foundKeys == null || foundKeys.Length == 0) {
                    return result;
                }

                GTGenericKeyVrAppDefinition appDefinition = new();

                //Find highest version
                int highest = 0;

                foreach (string key in foundKeys) {
                    try {
                        // Skips the five characters of "KeyVR" and parses the rest. With subkeys
                        // "KeyVR 9", "KeyVR 10" and "KeyVR beta", the last one fails to parse and
                        // is ignored, so highest becomes 10.
                        int rel = int.Parse(key.Substring(5).Trim());

                        if (rel > highest) {
                            highest = rel;
                        }
                    } catch {
                    }
                }

                // The subkey name is rebuilt as "KeyVR" plus a space plus the number. If no suffix
                // parsed, highest stays 0 and "KeyVR 0" is looked up.
                string version = $"KeyVR {highest}";
                appDefinition.CurrentVersion = highest.ToString();

                RegistryKey? registryKey = GTRegistryReaderUtil.Read32BitHiveLocalMachine(Key + @"\" + version);

                if (registryKey == null) {
                    //Return empty list as no installation exists.
                    return result;
                }

                //Attempt to read as many registry entries as possible.
                appDefinition.BinFolder = registryKey.GetValue(BinFolder)?.ToString();
                appDefinition.BinName = registryKey.GetValue(BinName)?.ToString();
                appDefinition.InstallDir = registryKey.GetValue(InstallDir)?.ToString();
                appDefinition.ResourceFolder = registryKey.GetValue(ResourceFolder)?.ToString();
                appDefinition.Resources = registryKey.GetValue(Resources)?.ToString();

                // Accepts all-or-nothing. One absent value discards the whole definition, even
                // though the others were already assigned.
                if (appDefinition.BinFolder == null || appDefinition.BinName == null || appDefinition.InstallDir == null || appDefinition.ResourceFolder == null || appDefinition.Resources == null) {
                    return result;
                }

                result.Add(appDefinition);
            } catch {
                //Ignore exceptions.
            }

            return result;
        }

        #endregion Private Methods
    }
}
