using System;
using System.Collections.Generic;
using System.Linq;
using GARDENOR.Shared.DApp.Generic.Builder;
using Shared.DApp.Generic;
using Shared.Util;

namespace GARDENOR.Core.DApp.CoCreate
{
    /// <summary>
    /// Collects the installed releases of every Modeling definition (read from the registry by
    /// their strategies) for the definition registry.
    /// </summary>
    internal class GTModelingDefinitionBuilder : GTAbstractDefinitionBuilder
    {
        protected override List<IGTAppDefinition> DoCreate() =>
            GTClassUtil.GetClassesOfType(typeof(GTAbstractModelingAppDefinition))
                       .SelectMany(x => ((IGTAppDefinition)Activator.CreateInstance(x, true)).FindAll())
                       .ToList();
    }
}
