/*
 * Builds a list of application definitions by walking every GTCreoAppId. Each of the id's valid
 * release names is mapped to a definition type through enum attributes, and that type is
 * instantiated for the id. What each definition's FindAll returns is merged in with Union, so
 * entries equal under the definitions' equality appear once. A release whose lookup or
 * construction throws is logged and skipped, so one bad entry does not stop the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARDENOR.Shared.DApp.Generic.Builder;
using Shared.DApp.Generic;
using NLog;
using Shared.Enums;
using Api.Enums.ELROTRA;

namespace GARDENOR.Core.DApp.Creo
{
    internal class GTCreoDefinitionBuilder : GTAbstractDefinitionBuilder
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        protected override List<IGTAppDefinition> DoCreate()
        {
            var ids = Enum.GetValues(typeof(GTCreoAppId));

            var all = new List<IGTAppDefinition>();

            foreach (GTCreoAppId id in ids)
            {
                var releases = GTEnumHelperUtil.GetValidReleasesAttribute(id);
                
                foreach (var release in releases)
                {
                    try
                    {
                        Enum.TryParse<GTProePathId>(release, out GTProePathId GTProePathId);
                        var type = GTEnumHelperUtil.GetDefinitionAttribute(GTProePathId); // here the creo version getter type 9, 10, 11 etc happens in the enum   [GTDefinition(typeof(GTCreo11Definition))
                        // A path id without a definition attribute yields null and is skipped
                        // without logging.
                        if (type == null)
                        {
                            continue;
                        }

                        try
                        {
                            // The type needs a constructor taking a GTCreoAppId, as the definition
                            // classes have. Otherwise CreateInstance throws, the inner catch logs
                            // it at debug level, and only this release is lost.
                            var definition = (IGTAppDefinition)Activator.CreateInstance(type, id);
                            all = all.Union(definition.FindAll()).ToList();
                        }
                        catch (Exception e)
                        {
                            Logger.Debug(e, "Class not type of Definition");
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.Error("No Value found for {0}", release);
                        Logger.Debug(e);
                    }
                }
            }

            return all;
        }
    }
}
