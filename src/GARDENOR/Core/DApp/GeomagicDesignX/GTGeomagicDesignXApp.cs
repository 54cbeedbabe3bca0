/*
 * Turns a GeomagicDesignX definition into a runnable app. The execution directory and executable
 * path are both worked out from the definition's install path. Each lifecycle hook (validate,
 * before start, start, after start) passes the project and this app instance to the matching
 * method on the process. A GeomagicDesignX view model handler is created in the constructor and
 * belongs to the app.
 */
using AutoProjectApp.DApp;
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.Generic.App;
using GARDENOR.Shared.DApp.GeomagicDesignX.UI;
using GARDENOR.Shared.DApp.Illustrate.UI;
using GARDENOR.Shared.DB.DTO;
using Shared.DApp.Generic;

namespace GARDENOR.Core.DApp.GeomagicDesignX {
    public class
        GTGeomagicDesignXApp : GTAbstractDApp<GTGeomagicDesignXApp, GTGeomagicDesignXAppDefinition,
        ConfigTasks.GTGeomagicDesignXProcess,GTCreoProjectDto, IGTAutoProjectSystemEnvs,GTGeomagicDesignXViewModelHandler, GTAutoProjectLicenseContext> {

        /// <summary>
        /// Only code in the same assembly can assign this value, and it stays null until something
        /// sets it.
        /// </summary>
        public string WorkingDir { get; internal set; }

        public GTGeomagicDesignXApp(GTGeomagicDesignXAppDefinition appDefinition) : base(appDefinition) {
            // The handler is created here, so ViewModelHandler is never null once construction
            // finishes.
            ViewModelHandler = new GTGeomagicDesignXViewModelHandler();
        }

        public override string GetExecutionDir() {
            // This is the definition's InstallPath, returned as is.
            return AppDefinition.GetExecutionDir();
        }

        public override string GetExecutionFile() {
            // The result is InstallPath combined with the fixed executable name, so a null
            // InstallPath makes Path.Combine throw.
            return AppDefinition.GetExecFile();
        }
        public override void OnAfterStart(IJalleMex<GTCreoProjectDto, IGTAutoProjectSystemEnvs,GTGeomagicDesignXViewModelHandler,GTAutoProjectLicenseContext> prj) {
            // The names differ between the two layers: OnAfterStart calls the process's OnAfterDo,
            // and the app passes itself as the second argument.
            Process.OnAfterDo(prj, this);
        }

        public override void OnBeforeStart(IJalleMex<GTCreoProjectDto, IGTAutoProjectSystemEnvs,GTGeomagicDesignXViewModelHandler,GTAutoProjectLicenseContext> prj) {
            Process.OnBeforeDo(prj, this);
        }

        public override void OnStart(IJalleMex<GTCreoProjectDto, IGTAutoProjectSystemEnvs,GTGeomagicDesignXViewModelHandler,GTAutoProjectLicenseContext> prj) {
            // OnStart calls the process's OnDo, in the same way OnBeforeStart calls OnBeforeDo.
            Process.OnDo(prj, this);
        }

        public override void OnValidate(IJalleMex<GTCreoProjectDto, IGTAutoProjectSystemEnvs,GTGeomagicDesignXViewModelHandler,GTAutoProjectLicenseContext> prj) {
            Process.OnValidate(prj, this);
        }
    }
}
