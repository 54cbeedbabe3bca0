/*
 * Builds the single KeyVR project offered for automation, but only when a registered KeyVR
 * definition exists. The builder looks up the highest definition matching name "KeyShot", shows a
 * progress message, then wraps a new app, an empty DTO, a system environment and a fresh license
 * context into one project.
 */
using Database.Model.System;
using Database.Model.Templates.System;
using Shared.DApp.Generic;
using Shared.DB.Model;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.KeyVR;
using GARDENOR.Shared.DApp.KeyVR.UI;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.Messages;
using NLog;
using Shared.Messages.Impl;
using System;
using System.Collections.Generic;
using AutoProjectApp.DApp;

namespace GARDENOR.Core.DApp.KeyVR.Builder {

    [JalleMexBuilder]
    internal class GTKeyVrProjectBuilder : GTAutoProjectBuilder<GTAutoProjectLicenseContext, GTCreoProjectDto> {

        #region Private Fields

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        #endregion Private Fields

        #region Constructors and Destructors

        public GTKeyVrProjectBuilder() : base(new GTAutoProjectLicenseContext()) {
        }

        #endregion Constructors and Destructors

        #region Implement GTAbstractProjectBuilder<GTProE.AutoProject>

        /// <summary>
        /// Returns an empty list when no definition is registered or when any step throws. In the
        /// failure case the message is logged at error level and the full exception at debug level.
        /// </summary>
        protected override List<IGTGenericProject> DoCreateAutoProject() {
            List<IGTGenericProject> result = [];

            try {
                // A null lookup result passes through the cast and is checked below. A definition
                // of another type raises InvalidCastException, which the catch handles.
                GTGenericKeyVrAppDefinition? appDefinition = (GTGenericKeyVrAppDefinition) GTAppDefinitionRegistry.GetRegistry().GetHighestByNameAndRelease(typeof(GTGenericKeyVrAppDefinition), "KeyShot");

                if (appDefinition != null) {
                    GTMessenger.Send(new GTShowProgressDialogMessage(global::Shared.Const.GTShowMessageConst.Project, "KeyShot"));

                    // The standard environments come from a newly constructed table object, not
                    // from loaded data.
                    IGTAutoProjectSystemEnvs sysEnv = new GTAutoProjectSysEnv {
                        StandardSystemEnvs = new GTTblSystemEnv().AsInterface()
                    };

                    GTKeyVrProject prj = new(new GTKeyVrApp(appDefinition), new GTCreoProjectDto(), sysEnv, new GTAutoProjectLicenseContext());
                    result.Add(prj);
                }
            } catch (Exception e) {
                Logger.Error(e.Message);
                Logger.Debug(e);
            }

            return result;
        }

        /// <summary>
        /// Returns null for any DTO, so this builder can only create projects through
        /// DoCreateAutoProject.
        /// </summary>
        public override IGTGenericProject? DoCreateOne(GTCreoProjectDto prj) {
            return null;
        }

        #endregion Implement GTAbstractProjectBuilder<GTProE.AutoProject>
    }
}
