/*
 * Creates at most one KeyShot project for the auto-project list. It asks the app definition
 * registry for the highest KeyShot definition. When one exists, it shows a progress dialog through
 * the messenger and wraps the definition in a new app, with an empty project DTO, fresh system
 * environments and a new license context. Any exception is logged and whatever the list holds is
 * returned. DoCreateOne returns null for any DTO.
 */
using System;
using System.Collections.Generic;
using AutoProjectApp.DApp;
using Database.Model.System;
using Database.Model.Templates.System;
using GARDENOR.Core.DApp.KeyShot;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.Messages;
using NLog;
using Shared.Const;
using Shared.DApp.Generic;
using Shared.DB.Model;
using Shared.Messages.Impl;

namespace GARDENOR.Core.DApp.KeyShot.Builder
{
    [JalleMexBuilder]
    internal class GTKeyShotProjectBuilder : GTAutoProjectBuilder<GTAutoProjectLicenseContext, GTCreoProjectDto>
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public GTKeyShotProjectBuilder() : base(new GTAutoProjectLicenseContext())
        {
        }

        protected override List<IGTGenericProject> DoCreateAutoProject()
        {
            var list = new List<IGTGenericProject>();
            try
            {
                // A direct cast, so a registry entry of another type throws here and is handled by
                // the catch below. An empty list is then returned.
                var keyShotAppDefinition = (GTGenericKeyShotAppDefinition)GTAppDefinitionRegistry.GetRegistry()
                    .GetHighestByNameAndRelease(typeof(GTGenericKeyShotAppDefinition), "KeyShot");
                if (keyShotAppDefinition != null)
                {
                    GTMessenger.Send(new GTShowProgressDialogMessage(GTShowMessageConst.Project, "KeyShot"));
                    // The system environments are built from a new GTTblSystemEnv and not loaded
                    // from stored data.
                    IGTAutoProjectSystemEnvs projectSysEnv = new GTAutoProjectSysEnv
                    {
                        StandardSystemEnvs = new GTTblSystemEnv().AsInterface()
                    };
                    var item = new GTKeyShotProject(new GTKeyShotApp(keyShotAppDefinition),
                        new GTCreoProjectDto(),
                        projectSysEnv, new GTAutoProjectLicenseContext());
                    list.Add(item);
                }
            }
            catch (Exception ex)
            {
                // The error log gets only the message. The full exception, with its stack trace,
                // goes to the debug log.
                Logger.Error(ex.Message);
                Logger.Debug(ex);
            }

            return list;
        }

        public override IGTGenericProject DoCreateOne(GTCreoProjectDto prj)
        {
            return null;
        }
    }
}
