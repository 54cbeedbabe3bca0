/*
 * Builds at most one Creo View project, from the highest registered Creo View definition. When a
 * definition exists, it shows a progress dialog and wires a new app, an empty project DTO, a
 * system environment built from a blank GTTblSystemEnv, and a new license context into a
 * GTCreoViewProject. Any exception is logged, and the list built so far is returned.
 */
using System;
using System.Collections.Generic;
using Database.Model;
using Database.Model.Templates.System;
using NLog;
using Database.Model.System;
using Shared.Const;
using Shared.DApp.Generic;
using Shared.DB.DTO;
using Shared.DB.Model;
using Shared.Messages.Impl;
using Shared.Util;
using GARDENOR.Shared.Messages;
using GARDENOR.Shared.DApp.Generic;
using AutoProjectApp.DApp;
using GARDENOR.Shared.DB.DTO;

namespace GARDENOR.Core.DApp.CreoView.Builder {
    [JalleMexBuilder]
    internal class GTCreoViewProjectBuilder : GTAutoProjectBuilder<GTAutoProjectLicenseContext, GTCreoProjectDto> {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public GTCreoViewProjectBuilder() : base(new GTAutoProjectLicenseContext()) {
        }

        protected override List<IGTGenericProject> DoCreateAutoProject() {
            var list = new List<IGTGenericProject>();

            try {
                // If the registry returns some other type, the cast throws InvalidCastException,
                // which the catch below logs, and the result is an empty list.
                var creoViewDef = (GTCreoViewAppDefinition)GTAppDefinitionRegistry.GetRegistry().GetHighestByNameAndRelease(typeof(GTCreoViewAppDefinition), "Creo View");

                // A null definition means Creo View is not registered, so an empty list is
                // returned without any message.
                if (creoViewDef != null) {
                    GTMessenger.Send(new GTShowProgressDialogMessage(GTShowMessageConst.Project, "Creo View"));
                    IGTAutoProjectSystemEnvs autoProjectSysEnv = new GTAutoProjectSysEnv {
                        StandardSystemEnvs = GTDabaseExtensions.AsInterface(new GTTblSystemEnv())
                    };
                    var creoViewPrj = new GTCreoViewProject(new GTCreoViewApp(creoViewDef), new GTCreoProjectDto(), autoProjectSysEnv, new GTAutoProjectLicenseContext());

                    list.Add(creoViewPrj);
                }
            }
            catch (Exception e) {
                // The message is logged at Error level and the full exception at Debug level.
                Logger.Error(e.Message);
                Logger.Debug(e);
            }

            return list;
        }

        public override IGTGenericProject DoCreateOne(GTCreoProjectDto prj) {
            // Returns null for every DTO.
            return null;
        }
    }
}
