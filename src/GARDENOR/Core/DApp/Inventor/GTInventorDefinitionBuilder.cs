using System;
using System.Collections.Generic;
using System.Linq;
using GARDENOR.Shared.DApp.Generic.Builder;
using Shared.DApp.Generic;
using Shared.Util;

namespace GARDENOR.Core.DApp.Inventor
{
    /// <summary>
    /// Collects the installed releases of every Inventor definition (read from the registry by
    /// their strategies) for the definition registry.
    /// </summary>
    internal class GTInventorDefinitionBuilder : GTAbstractDefinitionBuilder
    {
        protected override List<IGTAppDefinition> DoCreate() =>
            GTClassUtil.GetClassesOfType(typeof(GTGenericInventorAppDefinition))
                       .SelectMany(x => ((IGTAppDefinition)Activator.CreateInstance(x, true)).FindAll())
                       .ToList();
    }
}
