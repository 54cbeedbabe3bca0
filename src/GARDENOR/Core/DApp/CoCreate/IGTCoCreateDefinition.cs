/*
 * Same shape as the CedDrafting interface of this name.
 */
using Shared.DApp.Generic;

namespace GARDENOR.Core.DApp.CoCreate
{
    public interface IGTCoCreateDefinition : IGTAppDefinition
    {
        string GetExecFile();
    }
}
