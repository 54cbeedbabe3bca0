/*
 * Turns each AutoCAD project row into a runnable project for the newest installed release of its
 * program. An administrator gets every project of the AutoCAD database with its stored settings.
 * Any other user gets the projects GetProjectsForUser gives, each merged with the AutoCAD system
 * environments. When no release is installed, an administrator still gets a 2024 definition, while
 * any other user gets a logged message and no project.
 */
using System.Collections.Generic;
using AutoProjectApp.DApp;
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.Generic.Builder;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.Logging;
using Shared.Const;
using Shared.DApp.Generic;
using Shared.Enums;
using App_AutoCad.DApp.AutoCad.Enums;
using Shared.Messages.Impl;
using GARDENOR.Shared.Messages;

namespace GARDENOR.Core.DApp.AutoCad
{
    /// <summary>
    /// Builds the AutoCAD projects with the newest installed release of their program.
    /// </summary>
    [JalleMexBuilder]
    public class GTAutoCadProjectBuilder : GTAbstractProjectBuilder<GTAutoProjectLicenseContext, IGTAcadProject>
    {
        public GTAutoCadProjectBuilder() : base(new GTAutoProjectLicenseContext())
        {
        }

        protected override List<IGTAcadProject> GetProjects() => IsAdmin ? new GTAutoCadDatabase().GetProjects() : GetProjectsForUser();

        public override IGTGenericProject DoCreateOne(IGTAcadProject prj)
        {
            var name = GTEnumHelperUtil.GetStringAttribute(prj.AppId);
            // The configurator builds the project also where the program is not installed.
            var definition = Newest<GTGenericAutoCadAppDefinition>(GTAppDefinitionRegistry.GetRegistry().GetAllByName(name))
                             ?? (IsAdmin ? prj.AppId == GTAutoCadAppId.AutoCadLt ? new GTAutoCadLt2024Definition() : (GTGenericAutoCadAppDefinition)new GTAutoCad2024Definition(prj.AppId) : null);
            // Only a non-administrator can arrive here without a definition. For an administrator,
            // the LT app id falls back to the LT 2024 definition and any other app id to full
            // AutoCAD 2024 with that id.
            if (definition == null)
            {
                JalleMexLogger.GetInstance().AddMessage(prj.ProjectId, JalleMexType.AutoCad, "No installed application found");
                return null;
            }

            var sysEnv = GTGlobals.SystemEnvHandler.GetSysEnv<IGTAcadSystemEnvs>();
            // The merge works on a clone, so the stored project keeps its own values.
            var config = IsAdmin ? prj : ((IGTAcadProject)prj.Clone()).AutoCadMergeWithSysEnv(sysEnv);
            GTMessenger.Send(new GTShowProgressDialogMessage(GTShowMessageConst.Project, config.DisplayName));
            // Each project gets its own new license context.
            return new GTAutoCadProject(new GTAutoCadApp(definition), config, sysEnv, new GTAutoProjectLicenseContext());
        }
    }
}
