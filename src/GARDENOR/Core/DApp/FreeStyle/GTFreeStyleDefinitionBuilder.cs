/*
 * Would supply one default FreeStyle definition, but IsActive returns false, so the base Create
 * always returns an empty list.
 */
using System.Collections.Generic;
using GARDENOR.Shared.DApp.FreeStyle.UI;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.Generic.Builder;
using Shared;
using Shared.DApp.Generic;
using Shared.Util;

namespace GARDENOR.Core.DApp.FreeStyle
{
    internal class GTFreeStyleDefinitionBuilder : GTAbstractDefinitionBuilder
    {
        protected override List<IGTAppDefinition> DoCreate()
        {
            return new List<IGTAppDefinition>
            {
                new GTFreeStyleAppDefinition()
            };
        }

        protected override bool IsActive()
        {
            return false;
        }
    }
}
