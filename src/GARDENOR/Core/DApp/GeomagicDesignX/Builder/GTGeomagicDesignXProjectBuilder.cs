/*
 * Builds one Geomagic Design X project for each non-null definition registered under the name
 * "GeomagicDesignX". Each project gets a fresh DTO, system environment and license context, and a
 * progress message is sent before each one is built. A failure is logged, and the projects built
 * so far are returned. Building a project from an existing DTO returns null.
 */
using GARDENOR.Core.DApp.Creo;
using Microsoft.Win32;
using Shared;
using Shared.DApp.Generic;
using Shared.DB.DTO;
using Shared.DB.Model;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using Shared.Const;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.GeomagicDesignX;
using GARDENOR.Shared.DB.DTO;
using Database.Model.Templates.System;
using Database.Model.System;
using GARDENOR.Shared.Messages;
using AutoProjectApp.DApp;

namespace GARDENOR.Core.DApp.GeomagicDesignX.Builder
{
    [JalleMexBuilder]
    class GTGeomagicDesignXProjectBuilder : GTAutoProjectBuilder<GTAutoProjectLicenseContext, GTCreoProjectDto>
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public GTGeomagicDesignXProjectBuilder() : base(new GTAutoProjectLicenseContext())
        {
        }

        protected override List<IGTGenericProject> DoCreateAutoProject()
        {
            GTAppDefinitionRegistry registry = GTAppDefinitionRegistry.GetRegistry();
            List<IGTGenericProject> list = new List<IGTGenericProject>();

            try
            {
                // Where is lazy, so the registry entries are enumerated inside the foreach and any
                // failure there reaches the catch.
                IEnumerable<IGTAppDefinition> interfaces = registry.GetAllByName("GeomagicDesignX").Where((IGTAppDefinition def) => def != null);

                foreach (var item in interfaces)
                {
                    GTMessenger.Send<GTShowProgressDialogMessage>(new GTShowProgressDialogMessage(GTShowMessageConst.Project, "GeomagicDesignX"));
                    IGTAutoProjectSystemEnvs sysEnv = new GTAutoProjectSysEnv { StandardSystemEnvs = new GTTblSystemEnv().AsInterface() };
                    // If an entry under this name is not a GTGeomagicDesignXAppDefinition, the
                    // cast throws, and the remaining entries are skipped.
                    var geomagicProject = new GTGeomagicDesignXProject(new GTGeomagicDesignXApp((GTGeomagicDesignXAppDefinition)item), new GTCreoProjectDto(), sysEnv, new GTAutoProjectLicenseContext());
                    list.Add(geomagicProject);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                Logger.Debug(ex);
                // This returns the partial list, so projects created before the failure are still
                // used.
                return list;
            }

            return list;
        }

        public override IGTGenericProject DoCreateOne(GTCreoProjectDto prj)
        {
            return null;
        }
    }
}
