/*
 * Turns each Modeling project row into a runnable project. A DM204 project takes the highest 20.4
 * definition in the registry, and any other version takes the newest Modeling definition. When
 * none is found, Path projects and administrators get a 20.4 definition read from the project's
 * install folder. For anyone else the project is logged as having no installed application and
 * yields null. A non-administrator's settings are merged with the CED system environments on a
 * clone.
 */
using System.Collections.Generic;
using App_CED.DApp.CoCreate.Enum;
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.Generic.Builder;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.Logging;
using GARDENOR.Shared.Messages;
using Shared.Const;
using Shared.DApp.Generic;
using Shared.DB.Model;
using Shared.Messages.Impl;

namespace GARDENOR.Core.DApp.CoCreate
{
    /// <summary>
    /// Builds the Modeling projects: with DM204 the installed 20.4, otherwise the newest installed
    /// release; with Path, a definition read from the project's install folder.
    /// </summary>
    [JalleMexBuilder]
    public class GTModelingProjectBuilder : GTAbstractProjectBuilder<GTCedLicenseContext, GTTblCedProjectDTO>
    {
        public GTModelingProjectBuilder() : base(new GTCedLicenseContext())
        {
        }

        protected override List<GTTblCedProjectDTO> GetProjects() => IsAdmin ? new App_CED.Database.GTCedDatabase().GetProjects() : GetProjectsForUser();

        public override IGTGenericProject DoCreateOne(GTTblCedProjectDTO prj)
        {
            var registry = GTAppDefinitionRegistry.GetRegistry();
            // A DM204 project gets null here when 20.4 is not installed, even if a newer release
            // is.
            var definition = prj.Version == GTCedVersion.DM204
                ? registry.GetHighestByNameAndRelease(typeof(GTModeling204Definition), GTCoCreateConsts.ModelingName) as GTAbstractModelingAppDefinition
                : Newest<GTAbstractModelingAppDefinition>(registry.GetAllByName(GTCoCreateConsts.ModelingName));
            // For example, a DM204 project without 20.4 installed reaches the fallback only for an
            // administrator, while a Path project always does.
            if (definition == null && (prj.Version == GTCedVersion.Path || IsAdmin))
            {
                var byPath = new GTModeling204Definition();
                byPath.InitByPath(prj.InstallDir);
                definition = byPath;
            }

            if (definition == null)
            {
                JalleMexLogger.GetInstance().AddMessage(prj.Id, JalleMexType.Modeling, "No installed application found");
                return null;
            }

            var sysEnv = GTGlobals.SystemEnvHandler.GetSysEnv<IGTCedSystemEnvs>();
            // Cloning keeps the stored row free of the merged system environment values.
            var config = IsAdmin ? prj : ((GTTblCedProjectDTO)prj.Clone()).CedMergeWithSysEnv(sysEnv);
            GTMessenger.Send(new GTShowProgressDialogMessage(GTShowMessageConst.Project, config.DisplayName));
            return new GTModelingProject(new GTModelingApp(definition), config, sysEnv, new GTCedLicenseContext());
        }
    }
}
