/*
 * Discovers Drafting installations by creating each class that GTClassUtil reports as deriving
 * from GTAbstractDraftingAppDefinition. It gathers whatever each instance's FindAll returns, which
 * is its strategy's registry scan.
 */
using System.Linq;
using Shared.DApp.Generic;
using Shared.Util;
using GARDENOR.Shared.DApp.Generic;

namespace GARDENOR.Core.DApp.CedDrafting {
    internal class GTDraftingDefinitionBuilder : GTAutoProjectDefinitionBuilder {
        protected override System.Collections.Generic.List<IGTAppDefinition> DoCreate() {
            var list = new System.Collections.Generic.List<IGTAppDefinition>();
            var values = GTClassUtil.GetClassesOfType(typeof(GTAbstractDraftingAppDefinition));
            
            // Activator.CreateInstance needs a public parameterless constructor on every found
            // class, and any class without one throws here.
            foreach (var cs in values.Select(def => (IGTCoCreateDefinition)System.Activator.CreateInstance(def))) {
                list.AddRange(cs.FindAll());
            }

            return list;
        }

    }
}
