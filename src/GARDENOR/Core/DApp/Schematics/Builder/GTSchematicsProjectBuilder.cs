/*
 * Builds at most one auto project for the schematics app. It asks the registry for the highest
 * schematics definition by name. If one is found, it shows a progress dialog and wraps a new app,
 * an empty project DTO, system envs from a new system-env table and a new license context into one
 * project. Any exception is logged, and the list is returned as built so far, so callers get a
 * list rather than an exception.
 */
using Shared.DApp.Generic;
using System;
using System.Collections.Generic;
using Database.Model.System;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.DApp.Schematics;
using AutoProjectApp.DApp;
using Database.Model.Templates.System;
using Shared.DB.DTO;
using Shared.DB.Model;
using GARDENOR.Shared.Messages;
using Shared.Messages.Impl;
using Shared.Const;
using Database.Model;

namespace GARDENOR.Core.DApp.Schematics.Builder
{
    [JalleMexBuilder]
    internal class GTSchematicsProjectBuilder : GTAutoProjectBuilder<GTAutoProjectLicenseContext, GTCreoProjectDto>
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The base receives its own fresh license context, separate from the one given to each
        /// created project.
        /// </summary>
        public GTSchematicsProjectBuilder() : base(new GTAutoProjectLicenseContext()){}

        protected override List<IGTGenericProject> DoCreateAutoProject()
        {
            var list = new List<IGTGenericProject>();
            try
            {
                var appDef = (GTSchematicsAppDefinition)GTAppDefinitionRegistry.GetRegistry()
                    .GetHighestByNameAndRelease(typeof(GTSchematicsAppDefinition), "Schematics");

                // With no registered definition the method returns an empty list and shows no
                // dialog.
                if (appDef != null)
                {
                    GTMessenger.Send(new GTShowProgressDialogMessage(GTShowMessageConst.Project, "Schematics"));
                    var envs = new GTAutoProjectSysEnv
                    {
                        StandardSystemEnvs = new GTTblSystemEnv().AsInterface()
                    };

                    IGTGenericProject project = new GTSchematicsProject(new GTSchematicsApp(appDef),
                        new GTCreoProjectDto(), envs, new GTAutoProjectLicenseContext());

                    list.Add(project);
                }
            }
            catch (Exception e)
            {
                // The message is logged at Error level and the whole exception, with its stack
                // trace, at Debug level.
                Logger.Error(e.Message);
                Logger.Debug(e);
            }

            return list;
        }

        public override IGTGenericProject DoCreateOne(GTCreoProjectDto prj)
        {
            return null;
        }
    }
}
