/*
 * Reuses GTCreoNineStrategy and only changes how the release name is formed.
 */
using Shared.DApp.Generic;
using Shared.Enums;
using Api.Enums.ELROTRA;

namespace GARDENOR.Core.DApp.Creo
{
    internal class GTCreoTenStrategy : GTCreoNineStrategy
    {
        public override string GetProeRelease()
        {
            return "creo" + Definition.Release.Substring(0, 2);
        }
    }
}
