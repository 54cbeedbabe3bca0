/*
 * Adds a settable CommonInvFolder and InventorFolder, a read-only Release and an executable
 * lookup.
 */
using Shared.DApp.Generic;

namespace GARDENOR.Core.DApp.Inventor
{
    public interface IGTInventorDefinition : IGTAppDefinition
    {
        string CommonInvFolder { get; set; }

        string InventorFolder { get; set; }

        string Release { get; }
        string GetExecFile();
    }
}
