/*
 * Turns stored Creo project records into built, validated project objects. GetProjects gives an
 * admin every record and others the list of GetProjectsForUser. DoCreateOne maps each record's
 * release and program type to an installed application definition within the record's ship-code
 * bounds (FindDefinition), then builds the project and runs both validations.
 */
using System;
using System.Collections.Generic;
using CreoApp.Database;
using Database.Model.Templates.System;
using GARDENOR.Core;
using GARDENOR.Core.DApp.Creo;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.Generic.Builder;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.Logging;
using GARDENOR.Shared.Messages;
using Shared.Const;
using Shared.DApp.Generic;
using Shared.Enums;
using Shared.Extensions;
using Shared.Messages.Impl;

namespace GARDENOR.Shared.DApp.Creo
{
    /// <summary>
    /// Builds the Creo projects with the newest installed Creo of the project's release that lies
    /// within its ship codes; a starter validates them at once.
    /// </summary>
    [JalleMexBuilder]
    public class GTCreoProjectBuilder : GTAbstractProjectBuilder<GTCreoLicenseContext, GTCreoProjectDto>
    {
        public GTCreoProjectBuilder() : base(new GTCreoLicenseContext())
        {
        }

        protected override List<GTCreoProjectDto> GetProjects() => IsAdmin ? new GTCreoDatabase().GetProjects() : GetProjectsForUser();

        public override IGTGenericProject DoCreateOne(GTCreoProjectDto prj)
        {
            var type = prj.GetCreoRelease().GetDefinitionAttribute();
            var name = prj.GetCreoType().GetStringAttribute();
            var definition = FindDefinition(type, name, prj.LowestShipCode, prj.HighestShipCode);
            if (definition == null)
            {
                // Without admin rights a record with no matching installed definition is logged
                // under its project id and yields null, so callers must skip null entries.
                if (!IsAdmin)
                {
                    JalleMexLogger.GetInstance().AddMessage(prj.IntProjectId, JalleMexType.Creo, "No installed application found");
                    return null;
                }

                // Admins still get a project: the definition is created from the release's
                // definition type, or GTCreo11Definition when the release names none, with the
                // Creo type as constructor argument.
                definition = (GTGenericCreoAppDefinition)Activator.CreateInstance(type ?? typeof(GTCreo11Definition), prj.GetCreoType());
            }

            var sysEnv = GTGlobals.SystemEnvHandler.GetSysEnv<IGTCreoSystemEnvs>();
            // Users get a clone merged with the system environment settings, so the stored record
            // stays untouched; admins work on the record as stored.
            var config = IsAdmin ? prj : ((GTCreoProjectDto)prj.Clone()).MergeWithSysEnv(sysEnv);
            GTMessenger.Send(new GTShowProgressDialogMessage(GTShowMessageConst.Project, config.TxtApplProiName));
            var project = new GTCreoProject(new GTCreoApp(definition), config, sysEnv, new GTCreoLicenseContext());
            // DoValidate runs first, then the starter validations against the same config that was
            // used to build the project.
            project.DoValidate(project.App);
            project.DoStarterValidations(project.App, config);
            return project;
        }

        /// <summary>
        /// An empty bound, "-1" or "0" leaves that side open.
        /// </summary>
        private static GTGenericCreoAppDefinition FindDefinition(Type type, string name, string lowest, string highest)
        {
            if (type == null) return null;

            var registry = GTAppDefinitionRegistry.GetRegistry();
            bool IsOpen(string bound) => bound.IsEmpty() || bound == "-1" || bound == "0";
            // Example: lowest "0" and highest "" are both open, so the highest registered
            // definition of that release and name is returned.
            if (IsOpen(lowest) && IsOpen(highest))
                return registry.GetHighestByNameAndRelease(type, name) as GTGenericCreoAppDefinition;

            // Example: lowest "100" and highest "-1" keep only definitions where
            // IsHigherThan("100") holds; Newest then picks one of those.
            var definitions = registry.GetAllByName(type, name)
                                      .FindAll(x => (IsOpen(lowest) || x.IsHigherThan(lowest)) && (IsOpen(highest) || x.IsLowerThan(highest)));
            return Newest<GTGenericCreoAppDefinition>(definitions);
        }
    }
}
