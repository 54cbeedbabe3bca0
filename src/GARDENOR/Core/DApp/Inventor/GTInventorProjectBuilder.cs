/*
 * Turns stored Inventor project records into runnable projects. GetProjects picks the source by
 * role: an admin gets every project from the Inventor database, and other users get
 * GetProjectsForUser. For each record, DoCreateOne picks the newest registered Inventor
 * definition. When none is registered, an admin gets a GTInventor2024Definition instead. For
 * non-admins it merges the Inventor system environment into a clone of the record. It then shows a
 * progress dialog and wraps app, config and environment in a GTInventorProject, validating it
 * before returning.
 */
using System.Collections.Generic;
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.Generic.Builder;
using GARDENOR.Shared.DApp.Inventor;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.Logging;
using GARDENOR.Shared.Messages;
using Shared.AppStatus;
using Shared.Const;
using Shared.DApp.Generic;
using Shared.Messages.Impl;

namespace GARDENOR.Core.DApp.Inventor
{
    /// <summary>
    /// Builds the Inventor projects with the newest installed Inventor; a starter validates them
    /// at once.
    /// </summary>
    [JalleMexBuilder]
    public class GTInventorProjectBuilder : GTAbstractProjectBuilder<GTInventorLicenseContext, IGTInvProject>
    {
        public GTInventorProjectBuilder() : base(new GTInventorLicenseContext())
        {
        }

        protected override List<IGTInvProject> GetProjects() => IsAdmin ? new GTInventorDatabase().GetProjects() : GetProjectsForUser();

        public override IGTGenericProject DoCreateOne(IGTInvProject prj)
        {
            // The configurator builds the project also where the program is not installed.
            var definition = Newest<GTGenericInventorAppDefinition>(GTAppDefinitionRegistry.GetRegistry().GetAllByName("Inventor"))
                             ?? (IsAdmin ? new GTInventor2024Definition() : null);
            // Only a non-admin can reach this, when no Inventor definition is registered. The
            // message is logged under the project id and null is returned, so no project is built.
            if (definition == null)
            {
                JalleMexLogger.GetInstance().AddMessage(prj.ProjectId, JalleMexType.Inventor, "No installed application found");
                return null;
            }

            var sysEnv = GTGlobals.SystemEnvHandler.GetSysEnv<IGTInvSystemEnvs>();
            // Admins keep prj as stored, while other users get the result of merging the system
            // environment into prj.Clone().
            var config = IsAdmin ? prj : ((IGTInvProject)prj.Clone()).InventorMergeWithSysEnv(sysEnv);
            GTMessenger.Send(new GTShowProgressDialogMessage(GTShowMessageConst.Project, config.DisplayName));
            var project = new GTInventorProject(new GTInventorApp(definition), config, sysEnv, new GTInventorLicenseContext());
            project.DoValidate(project.App);
            project.DoStarterValidations(project.App, config);
            return project;
        }
    }
}
