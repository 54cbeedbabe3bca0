/*
 * Base class for a project that an app validates and starts under a licence context. It also
 * tracks the project's position in each grouping, its error and warning state, and its sync state.
 * The full constructor registers the project for app-status and grouping-selection messages, and
 * Dispose unregisters both. Start saves the starter licence context, logs a banner and moves the
 * start onto a new thread. Without a GUI that thread runs DoStart itself; otherwise it hands
 * DoStart to a progress-dialog message. DoStart calls the app's before, start and after hooks in
 * that order. Validation is delegated to the app, and a validation failure during build is kept on
 * ErrorObject.
 */
using Database.Model.Templates.System;
using NLog;
using PostSharp.Patterns.Model;
using Shared.AppStatus;
using Shared.Const;
using Shared.DApp;
using Shared.DApp.Generic;
using Shared.Enums;
using Shared.Extensions;
using Shared.i18n;
using Shared.License;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;
using Shared.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using CreoApp.DApp.Creo;
using GARDENOR.Shared.DApp.Generic.UI;
using GARDENOR.Shared.DApp.ViewModel;
using GARDENOR.Shared.Logging;
using GARDENOR.Shared.Messages;

namespace GARDENOR.Shared.DApp.Generic
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public abstract class GTAbstractProject<A, P, S, M, Lc> : GTBindableBase, IJalleMex<P, S, M, Lc>
        where A : class, IGTApp<P, S, M, Lc>
        where P : class, IJalleMexConfiguration
        where S : class, IGTHasStandardSystemEnvs
        where M : class, IGTViewModelHandler
        where Lc : GTAbstractLicenseContext
    {
        /// <summary>
        /// Maps a grouping id to this project's position in that grouping. A grouping missing from
        /// the map means the project is not in it, so GroupPos reports int.MaxValue and
        /// ContainsToCurrentGroup returns false.
        /// </summary>
        protected readonly Dictionary<long, int> GroupPosHolder;
        protected readonly Logger Logger;

        /// <summary>
        /// Set only by GroupingSelectionChanged. Until the first such message it is 0, so GroupPos
        /// looks up key 0.
        /// </summary>
        private   long                 _currentGroupingId;
        private   string               _description;
        private   GTErrorObject        _errorObject;
        private   int                  _starterGroupPos;

        #region Constructors

        /// <summary>
        /// Builds the collections and a logger named after the runtime type. The full constructor
        /// chains here, so these exist before any message registration.
        /// </summary>
        protected GTAbstractProject()
        {
            GroupPosHolder = new Dictionary<long, int>();
            ProjectChooseKeys = new ObservableCollection<JalleMexOptionsInfo>();
            TagList = new GTTagList();
            Logger = LogManager.GetCurrentClassLogger(GetType());
        }

        /// <summary>
        /// A project of the app for one configuration, with the merged system environment and the
        /// licence context its start checks.
        /// </summary>
        protected GTAbstractProject(A app, P prj, S sysEnv, Lc licenseContext) : this()
        {
            App = app;
            Prj = prj;
            SysEnv = sysEnv;
            LicenseContext = licenseContext;
            // Id and PrjName are copied once from the configuration, so later changes to prj do
            // not update them.
            Id = prj.ProjectId;
            PrjName = prj.ProjectName;
            // Both registrations stay in place until Dispose calls ReleaseUnmanagedResources.
            GTMessenger.Register<GTAppStatusChangedMessage>(this, OnPropertyIsChangeing);
            GTMessenger.Register<GTGroupingSelectionChanged>(this, GroupingSelectionChanged);
        }

        #endregion

        #region Properties

        public abstract string BorrowEndDate { get; set; }
        public abstract UIElement ConfigArea { get; }
        public abstract UIElement CustomizationUi { get; set; }

        public abstract string DisplayName { get; set; }

        public abstract JalleMexType ProjectType { get; }

        public abstract string Release { get; set; }

        public A App { get; protected set; }

        

        public string Description
        {
            get => _description;
            set
            {
                _description =  value;
                // DescriptionVisibility only follows this setter. Until a description is set, it
                // keeps the enum default, Visibility.Visible.
                DescriptionVisibility = _description.IsEmpty() ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public Visibility DescriptionVisibility { get; set; }

        public override string Error => string.Empty;

        public GTErrorObject ErrorObject
        {
            get => _errorObject;
            set
            {
                // CheckHasErrors runs after every assignment, so HasErrors and HasWarnings always
                // match the current ErrorObject. Assigning null clears both.
                SetProperty(ref _errorObject, value);
                CheckHasErrors();
            }
        }

        public string FreeLics { get; set; }

        public JalleMexGroup Group { get; set; }

        public int GroupPos
        {
            // Reads the position for the current grouping, or int.MaxValue when the project is not
            // in it.
            get => GroupPosHolder.ContainsKey(_currentGroupingId) ? GroupPosHolder[_currentGroupingId] : int.MaxValue;
            set
            {
                // Custom groups are refreshed before the write. If the current grouping is still
                // absent afterwards, the value is dropped. For example, with current grouping 5
                // missing, setting GroupPos to 3 changes nothing and the getter still returns
                // int.MaxValue.
                RefreshCustomGroups();
                if (GroupPosHolder.ContainsKey(_currentGroupingId))
                    GroupPosHolder[_currentGroupingId] = value;
            }
        }

        public bool HasErrors { get; set; }

        public bool HasWarnings { get; set; }

        public long Id { get; set; }

        public string Img { get; protected set; }

        public UIElement InformationUi => GetInformationUi();

        public bool IsBorrowed { get; set; }

        public bool IsDebug { get; set; }

        public bool IsHidden { get; set; }
        public bool IsLocked { get; set; }

        public bool IsSyncRunning { get; set; }

        public override string this[string columnName] => null;

        public Lc LicenseContext { get; }

        public M Model { get; protected set; }

        public string Name { get; set; }

        public P Prj { get; protected set; }

        public string PrjCmdArgs { get; set; }

        public string PrjName { get; set; }

        public ObservableCollection<JalleMexOptionsInfo> ProjectChooseKeys { get; set; }

        public System.Action ReassignTemplate { get; set; }

        public int SortPos { get; set; }


        public int StarterGroupPos
        {
            get => _starterGroupPos;
            // The incoming value is used as a grouping id, and what gets stored is the position
            // for that id. With the map {7: 2}, setting 7 stores 2, while setting 9 stores
            // int.MaxValue.
            set => SetProperty(ref _starterGroupPos, GroupPosHolder.ContainsKey(value) ? GroupPosHolder[value] : int.MaxValue);
        }

        public GTAbstractLicenseContext StarterLicenseContext { get; set; }

        public S SysEnv { get; }

        public GTTagList TagList { get; set; }

        #endregion

        #region Methods

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public abstract string GetDescription();

        public JalleMexGroup GetGroup() => App.GetAutoGroup();

        public abstract UIElement GetInformationUi();

        public abstract long GetKey();

        public abstract string GetName();

        /// <summary>
        /// The file logging runs on the thread pool, so the caller only waits if it awaits the
        /// returned task.
        /// </summary>
        protected async Task LogFileAsync(long id, JalleMexType type, string name)
        {
            await Task.Run(() => {
                JalleMexLogger.GetInstance().LogProjectToFile(id, type, name);
            });
        }

        public abstract IGTIsSortable GetNewSortableViewModel();

        public void SendProgressDetail(string msg)
        {
            GTMessenger.Send(new GTShowProgressDialogMessage(GTShowMessageConst.Project, msg));
        }

        public void SetError(GTErrorObject error)
        {
            ErrorObject = error;
        }

        public abstract void ReValidateModel(bool fullValidation);

        public void Start(GTAbstractLicenseContext starterContext)
        {
            // The starter context is stored before the thread starts, so the app's start hooks can
            // read it.
            StarterLicenseContext = starterContext;
            Logger.Info("");
            Logger.Info(new string('-', 68));
            Logger.Info("");
            Logger.Info("Starting Project {0}", GetName());
            // A new Thread is a foreground thread by default, so the process stays alive until the
            // start finishes. Start itself returns at once.
            var asyncStarter = new Thread(DoAsyncStart);
            asyncStarter.Start();
        }

        public abstract bool GetHidden();
        public abstract bool GetLocked();

        public abstract JalleMexGrouping GetDefaultGrouping();
        public bool ContainsToCurrentGroup() => GroupPosHolder.ContainsKey(_currentGroupingId);

        protected override void ChangeSetting(string propertyName)
        {
        }


        public virtual void ReValidateProject(bool fullValidation)
        {
            App.OnValidate(this);
        }

        /// <summary>
        /// A starter validates the project as it builds it, as for Creo, Inventor and SolidWorks:
        /// the validation sets the folders, variables and licence context that the start reads.
        /// The configurator skips it; a validation error stays on the project.
        /// </summary>
        protected void ValidateOnBuild()
        {
            // In the admin state validation is skipped and ErrorObject is left unchanged.
            if (GTGlobals.AppStatus.Contains(GTAppStates.Admin)) return;
            try
            {
                App.OnValidate(this);
            }
            catch (GTValidationException e)
            {
                // Only GTValidationException is caught; other exceptions propagate. Assigning
                // through the property updates HasErrors and HasWarnings.
                ErrorObject = e.ErrorObject;
            }
        }

        public virtual void ReValidateSelectables()
        {
            Model.ReValidateSelectables();
        }

        public List<List<object>> GetSelectionPages()
        {
            return Model.GetSelectionPages();
        }

        public abstract void RefreshCustomGroups();

        protected virtual void Dispose(bool disposing)
        {
           // With disposing false nothing happens, and this class defines no finalizer.
           if(!disposing) return;
           ReleaseUnmanagedResources();
        }

        protected void ReleaseUnmanagedResources()
        {
            GTMessenger.Unregister<GTAppStatusChangedMessage>(this);
            GTMessenger.Unregister<GTGroupingSelectionChanged>(this);
        }

        public virtual void CreateViewModel(A app)
        {
            GTDispatcherHelper.CheckBeginInvokeOnUI(() => CustomizationUi = new GTGenericCustomizationUi());
        }

        public bool HasWarning()
        {
            // Looks only at the severity; a null ErrorObject gives false.
            return ErrorObject?.Severity == GTErrorObject.GTSeverity.Warning;
        }

        private void CheckHasErrors()
        {
            // Severity None sets both flags false, Warning sets only HasWarnings, and any other
            // severity sets only HasErrors.
            HasErrors   = ErrorObject != null 
                       && ErrorObject.Severity != GTErrorObject.GTSeverity.None 
                       && ErrorObject.Severity != GTErrorObject.GTSeverity.Warning;
            HasWarnings = ErrorObject != null 
                       && ErrorObject.Severity != GTErrorObject.GTSeverity.None 
                       && ErrorObject.Severity == GTErrorObject.GTSeverity.Warning;
        }

        private void DoAsyncStart()
        {
            // Without a GUI, DoStart runs on the start thread. Otherwise it is passed as the
            // callback of the progress-dialog message, and the receiver of that message decides
            // where it runs.
            if (GTGlobals.AppStatus.Contains(GTAppStates.NoGui))
                DoStart();
            else
                GTMessenger.Send(new GTOpenProgressDialogMessage(GTShowMessageConst.Project, Name,
                    GTLangUtil.GetTranslation("Starting_project"), DoStart));
        }

        private void DoStart()
        {
            try
            {
                // An exception in one hook skips the hooks after it. It is logged and not
                // rethrown, so the caller of Start never sees the failure.
                App.OnBeforeStart(this);
                App.OnStart(this);
                App.OnAfterStart(this);
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            finally
            {
                // These run even after a failure: the progress dialog closes and the window is
                // minimized. When App.Borrow is set, a restart message is sent as well.
                GTMessenger.Send(new GTCloseProgressDialogMessage(GTShowMessageConst.Project));
                GTMessenger.Send(new GTWindowStateMessage(WindowState.Minimized));
                if(App.Borrow) GTMessenger.Send(new GTDoRestartMessage(false, true));
            }
        }

        private void GroupingSelectionChanged(object recipient, GTGroupingSelectionChanged obj)
        {
            // The id is stored first, so that bindings re-reading GroupPos on the notification get
            // the position for the new grouping.
            _currentGroupingId = obj.CurrentGroupingId;
            OnPropertyChanged(nameof(GroupPos));
        }

        private void OnPropertyIsChangeing(object recipient, GTAppStatusChangedMessage sender)
        {
            // When the app has no definition, IsSyncRunning keeps its previous value. Otherwise it
            // reflects whether the definition's sync flag is in the global app status.
            if (App.GetAppDefinition() != null)
                IsSyncRunning = GTGlobals.AppStatus.Contains(App.GetAppDefinition().GetSyncRunningFlag());
        }

        
        #endregion
    }
}
