/*
 * Finds Geomagic Design X installs in the local machine registry and turns each into a definition
 * holding its install path and display version. The layout read first takes only the last subkey
 * under the product key. The other layout then adds one definition for each "Geomagic Design X …"
 * key under the vendor key. An entry lacking DisplayVersion or InstallPath is skipped. Registry
 * errors are swallowed, so the worst result is an empty list.
 */
using Microsoft.Win32;
using NLog;
using GARDENOR.Shared.DApp.Generic;
using Shared.DApp.Generic;
using Shared.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARDENOR.Core.DApp.GeomagicDesignX
{
    internal class GTGeomagicDesignXDefinitionBuilder : GTAutoProjectDefinitionBuilder
    {
        private const string DisplayVersion = "DisplayVersion";

        private const string InstallPath = "InstallPath";

        private const string Key = "SOFTWARE\\3D Systems\\Geomagic Design X";
        
        private const string KeyNew = "SOFTWARE\\3D Systems";

        protected override List<IGTAppDefinition> DoCreate()
        {
            return ReadRegistry();
        }

        private static List<IGTAppDefinition> ReadOldKey()
        {
            var definitions = new List<IGTAppDefinition>();

            try
            {
                // If the key cannot be opened, ?. yields null and the method returns an empty
                // list.
                string[] subKeyNames = GTRegistryReaderUtil.ReadLocalMachine(Key)?.GetSubKeyNames();

                if (subKeyNames == null || subKeyNames.Length == 0)
                    return definitions;
                
                // Only the last name returned is used, so at most one definition comes from this
                // layout.
                string registryPath = subKeyNames.Last();
                RegistryKey registryKey = GTRegistryReaderUtil.ReadLocalMachine($"{Key}\\{registryPath}");

                if (registryPath != null)
                {
                    var definition = new GTGeomagicDesignXAppDefinition();
                    
                    // If the subkey cannot be opened, registryKey is null, and the exception lands
                    // in the catch, leaving the list empty.
                    var value = registryKey.GetValue(DisplayVersion);
                    var value2 = registryKey.GetValue(InstallPath);

                    // Both values are required, so an install with only one of them yields no
                    // definition.
                    if (value == null || value2 == null)
                        return definitions;

                    definition.InstallPath = value2.ToString();
                    definition.GeomagicDesignXVersion = value.ToString();

                    definitions.Add(definition);

                    return definitions;
                }
            }
            catch (Exception e)
            {
                // Try to read the "new" key. 
            } 
            return definitions;
        }
        /// <summary>
        /// This method reads the WindowsRegistry... Searching for a "Geomagic Design X" .. install.
        /// </summary>
        private static List<IGTAppDefinition> ReadRegistry()
        {
            // The result from the first layout seeds the list, and entries from the vendor key are
            // appended after it.
            List<IGTAppDefinition> list = ReadOldKey();
            try
            {
                RegistryKey registryLocalMachine = GTRegistryReaderUtil.ReadLocalMachine("SOFTWARE\\3D Systems");
                // The trailing space excludes the bare "Geomagic Design X" key read by ReadOldKey.
                // For example, "Geomagic Design X 2020" matches, but "Geomagic Design X" does not.
                string[] array = registryLocalMachine == null ? null : registryLocalMachine.GetSubKeyNames().Where((string x) => x.StartsWith("Geomagic Design X ")).ToArray();

                if (array == null || array.Length == 0)
                {
                    return list;
                }

                foreach (string text in array)
                {
                    // The per-subkey try means one unreadable entry skips only that entry. The
                    // outer catch covers opening the vendor key.
                    try
                    {
                        RegistryKey registryLocalMachine2 = GTRegistryReaderUtil.ReadLocalMachine("SOFTWARE\\3D Systems\\" + text);
                        if (registryLocalMachine2 == null)
                        {
                            continue;
                        }

                        GTGeomagicDesignXAppDefinition gTGeomagicDesignXAppDefinition = new GTGeomagicDesignXAppDefinition();
                        object value = registryLocalMachine2.GetValue("DisplayVersion");
                        object value2 = registryLocalMachine2.GetValue("InstallPath");
                        if (value == null || value2 == null)
                        {
                            continue;
                        }

                        gTGeomagicDesignXAppDefinition.InstallPath = value2.ToString();
                        gTGeomagicDesignXAppDefinition.GeomagicDesignXVersion = value.ToString();

                        list.Add(gTGeomagicDesignXAppDefinition);
                    }
                    catch (Exception e)
                    {
                        // ignored
                    }
                }
            }
            catch (Exception e)
            {
                // ignored
            }
            return list;
        }
    }
}
