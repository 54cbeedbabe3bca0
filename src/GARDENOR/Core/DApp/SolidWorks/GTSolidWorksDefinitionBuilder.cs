using System;
using System.Collections.Generic;
using System.Linq;
using GARDENOR.Shared.DApp.Generic.Builder;
using Shared.DApp.Generic;
using Shared.Util;

namespace GARDENOR.Core.DApp.SolidWorks
{
    /// <summary>
    /// Collects the installed releases of every SolidWorks definition (read from the registry by
    /// their strategies) for the definition registry.
    /// </summary>
    internal class GTSolidWorksDefinitionBuilder : GTAbstractDefinitionBuilder
    {
        protected override List<IGTAppDefinition> DoCreate() =>
            GTClassUtil.GetClassesOfType(typeof(GTGenericSolidWorksAppDefinition))
                       .SelectMany(x => ((IGTAppDefinition)Activator.CreateInstance(x, true)).FindAll())
                       .ToList();
    }
}
