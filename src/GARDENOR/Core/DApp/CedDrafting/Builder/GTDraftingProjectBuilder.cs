/*
 * Builds at most one Drafting project, and no database row stands behind it. When the registry
 * holds a Drafting definition, the newest one becomes a project with an empty Creo project DTO and
 * the standard system environments of a new system env row. DoCreateOne gives null, so this
 * builder's project comes only from DoCreateAutoProject.
 */
using System;
using System.Collections.Generic;
using AutoProjectApp.DApp;
using Database.Model.System;
using Database.Model.Templates.System;
using GARDENOR.Core.DApp.CoCreate;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.Messages;
using Shared.Const;
using Shared.DApp.Generic;
using Shared.DB.Model;
using Shared.Messages.Impl;

namespace GARDENOR.Core.DApp.CedDrafting.Builder
{
    /// <summary>
    /// Builds the Drafting project of the newest installed Drafting, as the other auto projects.
    /// </summary>
    [JalleMexBuilder]
    internal class GTDraftingProjectBuilder : GTAutoProjectBuilder<GTAutoProjectLicenseContext, GTCreoProjectDto>
    {
        public GTDraftingProjectBuilder() : base(new GTAutoProjectLicenseContext())
        {
        }

        protected override List<IGTGenericProject> DoCreateAutoProject()
        {
            var list = new List<IGTGenericProject>();
            try
            {
                // With no Drafting release registered, the list stays empty and no progress
                // message is sent.
                var definition = Newest<GTAbstractDraftingAppDefinition>(GTAppDefinitionRegistry.GetRegistry().GetAllByName(GTCoCreateConsts.DraftingName));
                if (definition != null)
                {
                    GTMessenger.Send(new GTShowProgressDialogMessage(GTShowMessageConst.Project, GTCoCreateConsts.DraftingName));
                    var systemEnvs = new GTAutoProjectSysEnv { StandardSystemEnvs = new GTTblSystemEnv().AsInterface() };
                    list.Add(new GTDraftingProject(new GTDraftingApp(definition), new GTCreoProjectDto(), systemEnvs, new GTAutoProjectLicenseContext()));
                }
            }
            catch (Exception ex)
            {
                // An exception is logged and the list is returned empty, so a failed lookup yields
                // no project instead of stopping the caller.
                Logger.Error(ex.Message);
                Logger.Debug(ex);
            }

            return list;
        }

        /// <summary>
        /// Gives null for every DTO.
        /// </summary>
        public override IGTGenericProject DoCreateOne(GTCreoProjectDto prj) => null;
    }
}
