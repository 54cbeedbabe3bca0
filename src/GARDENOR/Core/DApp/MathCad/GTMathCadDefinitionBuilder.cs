/*
 * Finds the Mathcad Prime install by reading the local-machine registry. The first subkey under
 * the product key is opened, and its InstallPath value becomes the one definition returned. A
 * missing key, an empty subkey list or any read failure yields an empty list.
 */
using System.Collections.Generic;
using Shared.DApp.Generic;
using Shared.Util;

namespace GARDENOR.Core.DApp.MathCad
{
    class GTMathCadDefinitionBuilder : GARDENOR.Shared.DApp.Generic.GTAutoProjectDefinitionBuilder
    {
        const string InstallPath = "InstallPath";

        const string Key = @"SOFTWARE\PTC\Mathcad Prime";

        protected override List<IGTAppDefinition> DoCreate()
        {
            return ReadRegistry();
        }

        private static List<IGTAppDefinition> ReadRegistry()
        {
            var setups = new List<IGTAppDefinition>();
            try
            {
                var reg = GTRegistryReaderUtil.ReadLocalMachine(Key);

                string[] values = reg?.GetSubKeyNames();
                if (values == null || values.Length == 0) return setups;

                GTMathCadAppDefinition setup = new GTMathCadAppDefinition();
                // Only values[0] is used, so when there are several subkeys only the one the
                // registry lists first counts.
                var newReg = GTRegistryReaderUtil.ReadLocalMachine(Key+ @"\" + values[0]);

                if (newReg == null) return setups;

                setup.InstallPath = newReg.GetValue(InstallPath).ToString();
                setups.Add(setup);
            }
            catch
            {
                // ignored
            }
            return setups;
        }
    }
}
