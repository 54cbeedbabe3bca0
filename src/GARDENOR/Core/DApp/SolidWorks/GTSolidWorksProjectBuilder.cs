/*
 * Turns stored SolidWorks project records into runnable projects. Admins read every project from
 * the SolidWorks database, and other users get GetProjectsForUser. DoCreateOne maps the record's
 * Version to a release definition and looks that release up among the registered SolidWorks
 * definitions. When the version maps to no release, it takes the newest registered definition
 * instead. For non-admins it then merges the system environment, and it builds and validates a
 * GTSolidWorksProject.
 */
using System.Collections.Generic;
using System.Linq;
using App_SolidWorks.DApp.SolidWorks.Enums;
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.Generic.Builder;
using GARDENOR.Shared.DApp.SolidWorks;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.Logging;
using GARDENOR.Shared.Messages;
using Shared.AppStatus;
using Shared.Const;
using Shared.DApp.Generic;
using Shared.Messages.Impl;

namespace GARDENOR.Core.DApp.SolidWorks
{
    /// <summary>
    /// Builds the SolidWorks projects with the installed release they name, else with the newest
    /// installed SolidWorks; a starter validates them at once.
    /// </summary>
    [JalleMexBuilder]
    public class GTSolidWorksProjectBuilder : GTAbstractProjectBuilder<GTSolidWorksLicenseContext, IGTSwxProject>
    {
        public GTSolidWorksProjectBuilder() : base(new GTSolidWorksLicenseContext())
        {
        }

        protected override List<IGTSwxProject> GetProjects() => IsAdmin ? new GTSolidWorksDatabase().GetProjects() : GetProjectsForUser();

        public override IGTGenericProject DoCreateOne(IGTSwxProject prj)
        {
            // A project naming a release is built with that release, the others with the newest;
            // the configurator builds the project also where the program is not installed.
            var installed = GTAppDefinitionRegistry.GetRegistry().GetAllByName("SolidWorks");
            var release = ReleaseDefinition(prj.Version);
            // Take Version SolidWorks2023 with only 2022 and 2024 registered: no registered
            // Release equals "2023". An admin then gets the unregistered
            // GTSolidWorks2023Definition, and a non-admin gets null. An unmapped version takes the
            // newest registered definition, with GTSolidWorks2024Definition as the admin-only
            // fallback.
            var definition = release == null
                ? Newest<GTGenericSolidWorksAppDefinition>(installed) ?? (IsAdmin ? new GTSolidWorks2024Definition() : null)
                : installed.OfType<GTGenericSolidWorksAppDefinition>().FirstOrDefault(x => x.Release == release.Release) ?? (IsAdmin ? release : null);
            // This is null only for a non-admin without a fitting registered definition. The
            // project is logged under its id and skipped.
            if (definition == null)
            {
                JalleMexLogger.GetInstance().AddMessage(prj.ProjectId, JalleMexType.SolidWorks, "No installed application found");
                return null;
            }

            var sysEnv = GTGlobals.SystemEnvHandler.GetSysEnv<IGTSwxSystemEnvs>();
            // Admins keep prj as stored, while other users get the system environment merged into
            // prj.Clone().
            var config = IsAdmin ? prj : ((IGTSwxProject)prj.Clone()).SolidWorksMergeWithSysEnv(sysEnv);
            GTMessenger.Send(new GTShowProgressDialogMessage(GTShowMessageConst.Project, config.DisplayName));
            var project = new GTSolidWorksProject(new GTSolidWorksApp(definition), config, sysEnv, new GTSolidWorksLicenseContext());
            project.DoValidate(project.App);
            project.DoStarterValidations(project.App, config);
            return project;
        }

        /// <summary>
        /// Only the four listed enum values yield a definition. Any other value gives null, which
        /// DoCreateOne reads as "use the newest". Each call creates a fresh instance, which serves
        /// both as the release to look up and as the admin fallback.
        /// </summary>
        private static GTGenericSolidWorksAppDefinition ReleaseDefinition(GTSolidWorksVersion version) => version switch
        {
            GTSolidWorksVersion.SolidWorks2021 => new GTSolidWorks2021Definition(),
            GTSolidWorksVersion.SolidWorks2022 => new GTSolidWorks2022Definition(),
            GTSolidWorksVersion.SolidWorks2023 => new GTSolidWorks2023Definition(),
            GTSolidWorksVersion.SolidWorks2024 => new GTSolidWorks2024Definition(),
            _ => null
        };
    }
}
