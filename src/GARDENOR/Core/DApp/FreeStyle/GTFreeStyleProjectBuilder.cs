/*
 * Supplies the free-style projects and turns each one into a runnable project object. GetProjects
 * gives an administrator every free-style project from the database and any other user only their
 * own. DoCreateOne then shows the project on the progress dialog and wraps the project's working
 * folder and executable in a new app definition and app, with the free-style system settings taken
 * from the global handler.
 */
using System.Collections.Generic;
using AutoProjectApp.DApp;
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.Generic.Builder;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.Messages;
using Shared.Const;
using Shared.DApp.Generic;
using Shared.DB.Model;
using Shared.Messages.Impl;

namespace GARDENOR.Core.DApp.FreeStyle
{
    /// <summary>
    /// Builds the free-style projects: each starts its own program from its working folder.
    /// </summary>
    [JalleMexBuilder]
    public class GTFreeStyleProjectBuilder : GTAbstractProjectBuilder<GTFreeStyleLicenseContext, GTFreeStyleProjectDto>
    {
        public GTFreeStyleProjectBuilder() : base(new GTFreeStyleLicenseContext())
        {
        }

        protected override List<GTFreeStyleProjectDto> GetProjects() => IsAdmin ? GTDataBase.GetInstance().GetFreeStyleProjects() : GetProjectsForUser();

        public override IGTGenericProject DoCreateOne(GTFreeStyleProjectDto prj)
        {
            var sysEnv = GTGlobals.SystemEnvHandler.GetSysEnv<IGTFreestyleSystemEnvs>();
            GTMessenger.Send(new GTShowProgressDialogMessage(GTShowMessageConst.Project, prj.DisplayName));
            // Each created project gets its own new license context, separate from the one the
            // builder passes to its base.
            return new GTFreeStyleProject(new GTFreeStyleApp(new GTFreeStyleAppDefinition(prj.WorkingDir, prj.Executable)), prj, sysEnv, new GTFreeStyleLicenseContext());
        }
    }
}
