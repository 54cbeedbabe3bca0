/*
 * Builds the MathCad auto-project. It asks the definition registry for the highest registered
 * MathCad definition. When one exists, it announces progress and wraps it in a single
 * GTMathCadProject with an empty project DTO, a fresh system environment and a new license
 * context. Any exception is logged, and the list is then returned empty.
 */
using System;
using System.Collections.Generic;
using NLog;
using Shared.Const;
using Shared.DApp.Generic;
using Shared.DB.DTO;
using Shared.Enums;
using Shared.Messages.Impl;
using AutoProjectApp.DApp;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.Messages;
using Database.Model.Templates.System;
using Database.Model.System;
using Shared.DB.Model;

namespace GARDENOR.Core.DApp.MathCad.Builder
{
    using GARDENOR.Shared.DB.DTO;
    using GARDENOR.Shared.DApp.Generic;

    [JalleMexBuilder]
    class GTMathCadProjectBuilder : GTAutoProjectBuilder<GTAutoProjectLicenseContext, GTCreoProjectDto>
    {

        public GTMathCadProjectBuilder() : base(new GTAutoProjectLicenseContext())
        {
        }

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        protected override List<IGTGenericProject> DoCreateAutoProject()
        {
            List<IGTGenericProject> retList = new List<IGTGenericProject>();
            try
            {
                // A null result means no MathCad definition is registered, and the returned list
                // stays empty.
                GTMathCadAppDefinition setup = (GTMathCadAppDefinition)GTAppDefinitionRegistry.GetRegistry().GetHighestByNameAndRelease(typeof(GTMathCadAppDefinition), "MathCad");
                if (setup != null)
                {

                    GTMessenger.Send(new GTShowProgressDialogMessage(GTShowMessageConst.Project, "MathCad"));

                    IGTAutoProjectSystemEnvs systemEnvs =
                        new GTAutoProjectSysEnv { StandardSystemEnvs = new GTTblSystemEnv().AsInterface() };
                    
                    GTMathCadProject prj = new GTMathCadProject(new GTMathCadApp(setup), new GTCreoProjectDto(), systemEnvs, new GTAutoProjectLicenseContext());

                    retList.Add(prj);
                }
            }
            catch (Exception ex)
            {
                // The message goes to the error log, and the full exception with its stack trace
                // goes to the debug log.
                Logger.Error(ex.Message);
                Logger.Debug(ex);
            }
            return retList;
        }

        /// <summary>
        /// Building a project from an existing DTO is not supported for MathCad and always yields
        /// null.
        /// </summary>
        public override IGTGenericProject DoCreateOne(GTCreoProjectDto prj)
        {
            return null;
        }
    }
}
