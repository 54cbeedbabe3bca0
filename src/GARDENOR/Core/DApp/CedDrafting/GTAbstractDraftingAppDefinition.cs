/*
 * Provides the base definition for Creo Elements/Direct Drafting. It fixes the display name,
 * group, executable name and app state flag. It also builds a GTDraftingStrategy for the given
 * release, and the base constructor registers that strategy with this definition.
 */
using Shared.AppStatus;
using Shared.DApp.Generic;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.Generic.App;

namespace GARDENOR.Core.DApp.CedDrafting {
    // Creo Elements/Direct Drafting
    public abstract class GTAbstractDraftingAppDefinition : GTGenericCoCreateAppDefinition<GTDraftingStrategy>, IGTDraftingDefinition {
        // ReSharper disable once InconsistentNaming
        private const string ExeName = "me10.exe";

        /// <summary>
        /// The installation folder, which GTDraftingStrategy fills from the registry "Path" value
        /// and later joins with Exe to find the executable.
        /// </summary>
        public string Path { get; set; }

        protected GTAbstractDraftingAppDefinition(string release) : base(new GTDraftingStrategy(release), GTAppStates.DraftingSyncRunning) {
            // Application specific data
            Release = release;
            AutoGroup = new JalleMexGroup("Creo Elements/Direct Drafting", 360, true, new GTGenericProjectCreator());
            Name = "Creo Elements/Direct Drafting";
            SoftwareType = "";
            Exe = ExeName;
        }
    }
}
