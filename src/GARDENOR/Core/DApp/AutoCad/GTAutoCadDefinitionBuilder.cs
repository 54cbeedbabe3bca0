/*
 * Collects installed-product definitions by looping over every app id except AutoCadLt. For each
 * id it creates every subclass of GTGenericAutoCadAppDefinition through reflection, passing the
 * id, and adds whatever FindAll returns. A type that cannot be built with the id falls to the
 * catch, where its parameterless constructor is used instead.
 */
using App_AutoCad.DApp.AutoCad.Enums;
using Shared.DApp.Generic;
using Shared.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARDENOR.Core.DApp.AutoCad
{
    internal class GTAutoCadDefinitionBuilder : GARDENOR.Shared.DApp.Generic.GTAutoProjectDefinitionBuilder
    {
        private readonly List<Type> resolvedTypes = new List<Type>();

        protected override List<IGTAppDefinition> DoCreate()
        {
            // Cleared at the start of each build so that parameterless types are searched again on
            // every DoCreate call.
            resolvedTypes.Clear();
            Array appIds = Enum.GetValues(typeof(GTAutoCadAppId));

            List<IGTAppDefinition> list = new List<IGTAppDefinition>();
            List<Type> autoCadDefs = GTClassUtil.GetClassesOfType(typeof(GTGenericAutoCadAppDefinition)).ToList();
            foreach (var appId in appIds)
            {
                if ((GTAutoCadAppId)appId == GTAutoCadAppId.AutoCadLt)
                {

                }
                else
                {
                    CreateAndAddToList(list, autoCadDefs, (GTAutoCadAppId)appId);
                }

            }

            return list;
        }

        private void CreateAndAddToList(List<IGTAppDefinition> list, IEnumerable<Type> autoCadDefs, GTAutoCadAppId v)
        {
            List<Type> resolved = resolvedTypes;
            foreach (var type in autoCadDefs)
            {
                try
                {
                    var autoDef = (IGTAutoCadDefinition)Activator.CreateInstance(type, new object[] { v });
                    list.AddRange(autoDef.FindAll());
                }
                catch
                {
                    // Keeps each parameterless type to one FindAll per build, instead of one for
                    // every app id the outer loop passes in.
                    if (!resolved.Contains(type))
                    {
                        var autoDef2 = (IGTAutoCadDefinition)Activator.CreateInstance(type);
                        list.AddRange(autoDef2.FindAll());
                        resolved.Add(type);
                    }

                }

            }


        }
    }
}
