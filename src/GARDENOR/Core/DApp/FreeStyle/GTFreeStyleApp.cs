/*
 * Binds a FreeStyle definition to its process task by forwarding each start lifecycle hook to the
 * matching Process method, passing itself along. The executable and execution directory come from
 * the definition, and the current directory stands in for a missing directory.
 */
using System;
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.FreeStyle.UI;
using GARDENOR.Shared.DApp.Generic.App;
using GARDENOR.Core.DApp.FreeStyle.ConfigTasks;
using GARDENOR.Shared.DApp.FreeStyle;
using GARDENOR.Shared.DApp.Generic;
using Shared.DApp.Generic;
using Shared.Extensions;
using Shared.Util;
using AutoProjectApp.DApp;
using Shared.DB.Model;
using Shared.Starter.License;

namespace GARDENOR.Core.DApp.FreeStyle
{
    public class GTFreeStyleApp : GTAbstractDApp<GTFreeStyleApp, GTFreeStyleAppDefinition, GTFreeStyleProcess, GTFreeStyleProjectDto, IGTFreestyleSystemEnvs, GTFreeStyleViewModelHandler, GTFreeStyleLicenseContext>
    {
        public GTFreeStyleApp(GTFreeStyleAppDefinition appDefinition) : base(appDefinition)
        {
            ViewModelHandler = new GTFreeStyleViewModelHandler();
        }

        public override string GetExecutionDir()
        {
            var execDir = AppDefinition.GetExecutionDir();
            // An empty or unset directory in the definition, such as one from the parameterless
            // constructor, yields Environment.CurrentDirectory, so the process never gets an empty
            // working directory from here.
            return execDir.IsEmpty() ? Environment.CurrentDirectory : execDir;
        }

        public override string GetExecutionFile()
        {
            return AppDefinition.GetExecFile();
        }
        
        public override void OnAfterStart(IJalleMex<GTFreeStyleProjectDto, IGTFreestyleSystemEnvs, GTFreeStyleViewModelHandler, GTFreeStyleLicenseContext> prj)
        {
            Process.OnAfterDo(prj, this);
        }

        public override void OnBeforeStart(IJalleMex<GTFreeStyleProjectDto, IGTFreestyleSystemEnvs, GTFreeStyleViewModelHandler, GTFreeStyleLicenseContext> prj)
        {
            // OnBeforeStart and OnStart lead to OnBeforeDo and OnDo, which must run in that order
            // because OnDo relies on the environment that OnBeforeDo resolved.
            Process.OnBeforeDo(prj, this);
        }

        public override void OnStart(IJalleMex<GTFreeStyleProjectDto, IGTFreestyleSystemEnvs, GTFreeStyleViewModelHandler, GTFreeStyleLicenseContext> prj)
        {
            Process.OnDo(prj, this);
        }

        public override void OnValidate(IJalleMex<GTFreeStyleProjectDto, IGTFreestyleSystemEnvs, GTFreeStyleViewModelHandler, GTFreeStyleLicenseContext> prj)
        {
            Process.OnValidate(prj, this);
        }
    }
}
