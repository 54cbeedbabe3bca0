/*
 * Adds a read-only Release, a settable SolidWorksFolder and an executable lookup.
 */
using Shared.DApp.Generic;

namespace GARDENOR.Core.DApp.SolidWorks
{
    public interface IGTSolidWorksDefinition : IGTAppDefinition
    {
        string Release { get; }

        string SolidWorksFolder { get; set; }

        string GetExecFile();
    }
}
