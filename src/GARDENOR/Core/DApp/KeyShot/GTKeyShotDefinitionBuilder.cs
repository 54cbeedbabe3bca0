/*
 * Finds an installed KeyShot through the Windows registry. First it reads the KeyShotVersion value
 * under the current user's Software\Luxion key. It then opens the subkey named by that value,
 * trying local machine first and falling back to current user. Example: a value "V" opens
 * Software\Luxion\V. The values found there are copied as strings into a new definition. The
 * definition is returned only when BinFolder, BinName and CurrentVersion are all present.
 * Otherwise, or on any exception, an empty list comes back.
 */
using System.Collections.Generic;
using Microsoft.Win32;
using GARDENOR.Shared.DApp.Generic;
using Shared.DApp.Generic;
using Shared.Util;

namespace GARDENOR.Core.DApp.KeyShot
{
    internal class GTKeyShotDefinitionBuilder : GTAutoProjectDefinitionBuilder
    {
        private const string BinFolder = "BinFolder";
        private const string BinName = "BinName";
        private const string CurrentVersion = "CurrentVersion";
        private const string Key = @"Software\Luxion";
        private const string KeyShotVersion = "KeyShotVersion";
        private const string LiveLinkMaxPort = "LiveLinkMaxPort";
        private const string LiveLinkPort = "LiveLinkPort";
        private const string ResourceFolder = "ResourceFolder";
        private const string Resources = "Resources";

        protected override List<IGTAppDefinition> DoCreate()
        {
            return ReadRegistry();
        }

        private static List<IGTAppDefinition> ReadRegistry()
        {
            var list = new List<IGTAppDefinition>();
            try
            {
                var keyShotVersion = GTRegistryReaderUtil.ReadCurrentUser(Key)?.GetValue(KeyShotVersion)?.ToString();
                // Without the version value there is no subkey to open, so nothing is reported.
                if (keyShotVersion == null)
                    return list;
                var keyShotDefinition = new GTGenericKeyShotAppDefinition();
                var val = GTRegistryReaderUtil.ReadLocalMachine("Software\\Luxion\\" + keyShotVersion) ??
                          GTRegistryReaderUtil.ReadCurrentUser("Software\\Luxion\\" + keyShotVersion);
                if (val == null)
                    return list;

                // A missing value leaves its property null. Ports are kept as text, not parsed.
                keyShotDefinition.BinFolder = val.GetValue(BinFolder)?.ToString();
                keyShotDefinition.BinName = val.GetValue(BinName)?.ToString();
                keyShotDefinition.CurrentVersion = val.GetValue(CurrentVersion)?.ToString();
                keyShotDefinition.LiveLinkMaxPort = val.GetValue(LiveLinkMaxPort)?.ToString();
                keyShotDefinition.LiveLinkPort = val.GetValue(LiveLinkPort)?.ToString();
                keyShotDefinition.ResourceFolder = val.GetValue(ResourceFolder)?.ToString();
                keyShotDefinition.Resources = val.GetValue(Resources)?.ToString();
                // LiveLink ports and resource values are optional; only these three values decide
                // whether the definition is usable.
                if (keyShotDefinition.BinFolder != null && keyShotDefinition.BinName != null &&
                    keyShotDefinition.CurrentVersion != null)
                    list.Add(keyShotDefinition);
            }
            catch
            {
            }

            return list;
        }
    }
}
