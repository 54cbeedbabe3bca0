/*
 * Base for an application wrapper that ties together an app definition, a process task of type X
 * created by reflection, a view model handler and the last error. The constructor stores the
 * definition and builds and configures the process only when the definition is non-null and has no
 * errors. A definition with errors makes the constructor throw ERR-7. Most query methods forward
 * to the definition or the view model handler, and the four lifecycle hooks are left to
 * subclasses.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.Creo;
using GARDENOR.Shared.DApp.ViewModel;
using Shared;
using Shared.AppStatus;
using Shared.DApp;
using Shared.DApp.Generic;
using Shared.License;
using NLog;
using Shared.Sync;

namespace GARDENOR.Shared.DApp.Generic.App
{
    public abstract class GTAbstractDApp<A, D, X, P, S, M, Lc> : IDisposable, IGTApp<P, S, M, Lc>, IGTBaseApp
        where A : class, IGTApp<P, S, M, Lc>
        where D : class, IGTAppDefinition
        where X : GTGenericProcessTask<A, P, S, M, Lc>
        where P : class, IJalleMexConfiguration
        where S : class, IGTHasStandardSystemEnvs
        where M : class, IGTViewModelHandler
        where Lc : GTAbstractLicenseContext

    {
        public D AppDefinition { get; }
        protected GTErrorObject ErrorObject;
        protected X Process;
        public bool Borrow { get; set; }
        public Dictionary<string, string> AdditionalEnv { get; } = new Dictionary<string, string>();

        public M ViewModelHandler { get; protected set; }
        protected readonly Logger Logger = LogManager.GetCurrentClassLogger();

        protected GTAbstractDApp(D appDefinition)
        {
            AppDefinition = appDefinition;

            // D is a class, so this is a null check. Returning here leaves Process null, which
            // affects ResolveSetting and Dispose.
            if (EqualityComparer<D>.Default.Equals(appDefinition, default(D))) return;

            if (appDefinition.HasErrors())
                throw new GTValidationException("ERR-7", "No valid application found.",
                    GTErrorObject.GTSeverity.Error);
            
            // ConfigureProcess calls the abstract GetExecutionDir and GetExecutionFile, so their
            // overrides run before any subclass constructor body. Subclass fields set there are
            // still unassigned at that point.
            ConfigureProcess();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public string ResolveSetting(string setting)
        {
            try
            {
                // Any exception, including one from a null Process, makes the unresolved setting
                // come back unchanged.
                return Process.ResolveSetting(setting);
            }
            catch
            {
                return setting;
            }
        }

        public IGTAppDefinition GetAppDefinition()
        {
            return AppDefinition;
        }

        public JalleMexGroup GetAutoGroup()
        {
            return AppDefinition.GetAutoGroup();
        }

        public long GetComparableVersion()
        {
            return AppDefinition.GetComparableVersion();
        }

        public string GetRelease()
        {
            // Unlike GetVersion, this tolerates a null definition and then returns an empty
            // string.
            return AppDefinition?.GetRelease()??string.Empty;
        }

        public string GetVersion()
        {
            return AppDefinition.GetVersion();
        }


        public abstract string GetExecutionDir();

        public abstract string GetExecutionFile();

        public JalleMexOptionsInfo GetCproViewModelForConfigFile(GTConfigProType type, string file)
        {
            return ViewModelHandler.GetCproViewModelForConfigFile(type, file);
        }

        public GTErrorObject GetError()
        {
            return ErrorObject;
        }

        public GTObservableConcurrentDictionary<string, GTGenericConfigViewModel> GetUnitViewModel(GTConfigProType type)
        {
            return ViewModelHandler.GetUnitViewModel(type);
        }

        public GTGenericConfigViewModel GetViewModel(GTConfigProType type)
        {
            return ViewModelHandler.GetViewModel(type);
        }

        public bool HasWarnings()
        {
            // Only the Warning severity counts here.
            return ErrorObject?.Severity == GTErrorObject.GTSeverity.Warning;
        }

        public void SetError(GTErrorObject error)
        {
            ErrorObject = error;
        }

        public abstract void OnAfterStart(IJalleMex<P, S, M, Lc> prj);


        public abstract void OnBeforeStart(IJalleMex<P, S, M, Lc> prj);

        public abstract void OnStart(IJalleMex<P, S, M, Lc> prj);

        public abstract void OnValidate(IJalleMex<P, S, M, Lc> prj);


        public bool HasErrors()
        {
            // An error object with the default severity counts as neither an error nor a warning.
            // Any other severity except Warning is an error.
            return ErrorObject != null && ErrorObject.Severity != default &&
                   ErrorObject.Severity != GTErrorObject.GTSeverity.Warning;
        }

        protected void ClearViewModels()
        {
            try
            {
                ViewModelHandler.ClearViewModels();
            }
            catch (Exception e)
            {
                Logger.Debug(e);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // Process is disposed without a null check.
            if (disposing) Process.Dispose();
        }

        private void ConfigureProcess()
        {
            // CreateInstance needs X to have a public parameterless constructor, and throws
            // MissingMethodException otherwise.
            Process = Activator.CreateInstance<X>();
            // With the Admin status the process is configured with test.bat in the system temp
            // path instead of the real executable.
            if (GTGlobals.AppStatus.Contains(GTAppStates.Admin))
                Process.Configure(System.IO.Path.GetTempPath(), "test.bat");
            else
                Process.Configure(GetExecutionDir(), GetExecutionFile());
        }


        internal JalleMexOptionsInfo AddToConfigViewModel(IGTGenericProject prj,GTConfigProType type, string file,JalleMexOptionsCustomizationContext customizationContext)
        {
            return ViewModelHandler.AddToConfigViewModel(prj,type, file, customizationContext);
        }

        internal JalleMexOptionsInfo FindInfoModel(string file, System.IO.FileInfo fileInfo, GTConfigProType type)
        {
             return ViewModelHandler.FindInfoModel(file, fileInfo,type);
            
        }

    }
}
