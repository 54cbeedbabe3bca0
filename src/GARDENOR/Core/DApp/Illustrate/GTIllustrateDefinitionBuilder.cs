/*
 * Reads the Creo Illustrate installation from the local machine registry and turns it into at most
 * one app definition. The Executable, InstallationPath and Version values must all be present
 * under the key. If the key or any value is missing, or any exception occurs, the list comes back
 * empty.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Win32;
using GARDENOR.Shared.DApp.Generic;
using Shared.DApp.Generic;
using Shared.Util;

namespace GARDENOR.Core.DApp.Illustrate {
    /// <summary>
    /// Retrieves information about the installed Illustrate version on the client's machine.
    /// </summary>
    [SuppressMessage("ReSharper", "SuggestVarOrType_BuiltInTypes")]
    [SuppressMessage("ReSharper", "SuggestVarOrType_Elsewhere")]
    internal class GTIllustrateDefinitionBuilder : GTAutoProjectDefinitionBuilder
        {
        private const string Executable = "Executable";
        private const string InstallPath = "InstallationPath";
        private const string Key = @"SOFTWARE\PTC\Creo Illustrate";
        private const string Version = "Version";

        /// <summary>
        /// DoCreate delegates to ReadRegistry, which is public and static so it can be called
        /// without a builder instance.
        /// </summary>
        protected override List<IGTAppDefinition> DoCreate() {
            return ReadRegistry();
        }
        
        /// <summary>
        /// Read the Creo Illustrate version from the registry. If not found, an empty list is returned.
        /// </summary>
        public static List<IGTAppDefinition> ReadRegistry() {
            var  list = new List<IGTAppDefinition>();

            try {
                RegistryKey registryKey = GTRegistryReaderUtil.ReadLocalMachine(Key);
                // If the key is missing the method returns the empty list and never creates a
                // definition.
                if (registryKey == null) {
                    return list;
                }

                var definition = new GTIllustrateAppDefinition();
                object exec = registryKey.GetValue(Executable);
                object install = registryKey.GetValue(InstallPath);
                object vers = registryKey.GetValue(Version);

                // All three values are required. If any one is missing, the method returns before
                // the definition is filled in or added to the list.
                if (exec == null || install == null || vers == null) {
                    return list;
                }
                // ToString keeps the registry value's text as is, with no check that the path
                // exists.
                definition.InstallPath = install.ToString();
                definition.Executable = exec.ToString();
                definition.IllustrateVersion = vers.ToString();

                list.Add(definition);
            } catch { }

            return list;
        }
    }
}
