/*
 * A single Create call returns a list of application definitions.
 */
using System.Collections.Generic;

namespace Shared.DApp.Generic
{
    internal interface IGTDefinitionBuilder
    {
        List<IGTAppDefinition> Create();
    }
}
