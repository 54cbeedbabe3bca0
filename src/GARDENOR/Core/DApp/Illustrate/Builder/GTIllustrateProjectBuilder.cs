/*
 * Builds at most one Illustrate project, using the highest registered Illustrate definition. If no
 * definition is found it returns an empty list. If a definition is found, it shows a progress
 * dialog and then builds the project with a fresh DTO, new standard system environments and a new
 * license context. Any exception is logged and the list built so far is returned.
 */
using System;
using NLog;
using System.Collections.Generic;
using Database.Model.System;
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.Generic;
using Shared.DApp.Generic;
using GARDENOR.Shared.DB.DTO;
using Shared.DB.Model;
using Shared.Messages.Impl;
using GARDENOR.Shared.Messages;
using AutoProjectApp.DApp;

namespace GARDENOR.Core.DApp.Illustrate.Builder {
    /// <summary>
    /// Builds the illustrate project for the highest installed Illustrate version.
    /// </summary>
    [JalleMexBuilder]
    internal class GTIllustrateProjectBuilder : GTAutoProjectBuilder<GTAutoProjectLicenseContext,GTCreoProjectDto> {
        public GTIllustrateProjectBuilder() : base(new GTAutoProjectLicenseContext()) { }

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        protected override List<IGTGenericProject> DoCreateAutoProject() {
            var list = new List<IGTGenericProject>();
            try {
                // The registry lookup uses the definition type and the name "Illustrate". The
                // result is cast directly, so an object of a different type would throw and be
                // caught below.
                var definition =
                    (GTIllustrateAppDefinition) GTAppDefinitionRegistry.GetRegistry()
                        .GetHighestByNameAndRelease(typeof(GTIllustrateAppDefinition), "Illustrate");
                if (definition != null) {
                    // The progress message is sent before the project is built, so the dialog
                    // appears even if building fails afterwards.
                    GTMessenger.Send(new GTShowProgressDialogMessage(global::Shared.Const.GTShowMessageConst.Project,
                        "Illustrate"));

                    var envs = new GTAutoProjectSysEnv {
                        StandardSystemEnvs = new GTTblSystemEnv().AsInterface()
                    };

                    // Each call creates its own app, DTO and license context, so projects from
                    // separate calls share none of these objects.
                    GTIllustrateProject illustrate = new GTIllustrateProject(new GTIllustrateApp(definition),
                        new GTCreoProjectDto(), envs, new GTAutoProjectLicenseContext());

                    list.Add(illustrate);
                }
            } catch (Exception ex) {
                // The message is logged at Error level and the full exception at Debug level.
                Logger.Error(ex.Message);
                Logger.Debug(ex);
            }

            return list;
        }

        /// <summary>
        /// Single-project creation from a DTO always returns null here.
        /// </summary>
        public override IGTGenericProject DoCreateOne(GTCreoProjectDto prj) { return null; }
    }
}
