/*
 * Adds a single executable-file lookup to IGTAppDefinition.
 */
using Shared.DApp.Generic;

namespace GARDENOR.Core.DApp.CedDrafting
{
    public interface IGTCoCreateDefinition : IGTAppDefinition
    {
        string GetExecFile();
    }
}
