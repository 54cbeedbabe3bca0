/*
 * Template for definition builders: Create returns the subclass's DoCreate list when IsActive,
 * which defaults to true, or otherwise a new empty list.
 */
using System.Collections.Generic;
using Shared.DApp.Generic;

namespace GARDENOR.Shared.DApp.Generic.Builder
{
    public abstract class GTAbstractDefinitionBuilder : IGTDefinitionBuilder
    {
        protected abstract List<IGTAppDefinition> DoCreate();

        public List<IGTAppDefinition> Create()
        {
            return !IsActive() ? new List<IGTAppDefinition>(0) : DoCreate();
        }

        protected virtual bool IsActive() => true;
    }
}
