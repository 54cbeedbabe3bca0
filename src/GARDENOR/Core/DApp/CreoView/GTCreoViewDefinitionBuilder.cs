/*
 * Detects Creo View from one registry key. When the key exists, it returns a single definition
 * holding the "InstallationPath" value, and otherwise it returns an empty list.
 */
using System.Collections.Generic;
using Shared.DApp.Generic;
using Shared.Util;
using GARDENOR.Shared.DApp.Generic;

namespace GARDENOR.Core.DApp.CreoView {
    internal class GTCreoViewDefinitionBuilder : GTAutoProjectDefinitionBuilder {
        private const string InstallPath = "InstallationPath";
        /// <summary>
        /// The new modifier hides the base class's Key member within this class.
        /// </summary>
        private new const string Key = @"SOFTWARE\PTC\ProductView Client";

        protected override List<IGTAppDefinition> DoCreate() {
            return ReadRegistry();
        }

        private static List<IGTAppDefinition> ReadRegistry() {
            var list = new List<IGTAppDefinition>();
            try {
                var reg = GTRegistryReaderUtil.ReadLocalMachine(Key);
                if (reg == null) return list;

                // A missing InstallationPath value makes ToString throw, and the empty catch then
                // returns the list empty.
                var def = new GTCreoViewAppDefinition {
                    InstallPath = reg.GetValue(InstallPath).ToString()
                };
                list.Add(def);
            }
            catch {
                // ignored
            }

            return list;
        }
    }
}
