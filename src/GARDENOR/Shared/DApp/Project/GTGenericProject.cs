/*
 * Provides a generic base for auto projects that wraps a stored project configuration and fills in
 * its id, name, release, and hidden and locked flags when it is built. The constructor creates the
 * view model of type M, then builds the UI creator of type C by reflection from the app view
 * model, and only then validates. The UI properties and the information view are delegated to that
 * UI creator, while the getters read straight from the configuration.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DB;
using PostSharp.Patterns.Model;
using Shared.DB.Model;
using Shared.DApp;
using Shared.DApp.Generic;
using Shared.Enums.ELROTRA;
using Shared.License;
using Shared.Extensions;
using Database.Model.Templates.System;
using AutoProjectApp.DApp;

namespace GARDENOR.Shared.DApp.Project
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public abstract class GTGenericProject<P, A, S, M, C, Lc> :
        GTAbstractProject<A, P, S, M, Lc>
        where P : class, IJalleMexConfiguration
        where A : class, IGTApp<P, S, M, Lc>
        where S : class, IGTHasStandardSystemEnvs
        where M : class, IGTViewModelHandler
        where C : class, IGTAppUiCreator
        where Lc : GTAbstractLicenseContext
    {
        /// <summary>
        /// Built once by reflection in the constructor, so C needs a public constructor that
        /// accepts the app view model.
        /// </summary>
        private readonly C _uiCreator;

        private UIElement _cui;

        private string _displayName;
        private string _borrowEndDate;
        private string _release;

        public override string BorrowEndDate
        {
            get => _borrowEndDate;
            set => _borrowEndDate = value;
        }

        public override UIElement ConfigArea
        {
            get
            {
                return _uiCreator.AdmUi;
            }
        }

        public override UIElement CustomizationUi
        {
            get
            {
                return _uiCreator.Cui;
            }
            set
            {
                _cui = value;
            }
        }

        public override string DisplayName
        {
            get
            {
                // Returns Name while no display name has been assigned.
                return _displayName ?? Name;
            }
            set
            {
                _displayName = value;
            }
        }

        public override JalleMexType ProjectType => JalleMexType.AutoProject;

        public override string Release
        {
            get => _release;
            set => _release = value;
        }

        /// <summary>
        /// The view model is created first, since the UI creator is built on the app view model.
        /// </summary>
        protected GTGenericProject(A app, P prj, S sysEnv, Lc licenseContext) : base(app, prj, sysEnv, licenseContext)
        {
            // A zero id marks a configuration that has not been numbered yet, so it takes the next
            // auto-project id and Id is kept equal to it.
            if (ProjectType == JalleMexType.AutoProject && prj.ProjectId == 0)
            {
                prj.ProjectId = GTAutoProjectIds.GetInstance().Next();
                Id = prj.ProjectId;
            }

            // An empty display name falls back to the app definition's name, which is null when
            // the app has no definition.
            Name = prj.DisplayName.IsEmpty() ? app.GetAppDefinition()?.GetName() : prj.DisplayName;
            PrjName ??= Name;
            Release = app.GetRelease();
            IsHidden = GetHidden();
            IsLocked = GetLocked();
            CreateViewModel(app);
            _uiCreator = (C)Activator.CreateInstance(typeof(C), Model.GetAppViewModel());
            ValidateOnBuild();
        }

        public override void CreateViewModel(A app)
        {
            // Creates a model only when none exists, using M's parameterless constructor, so a
            // model that is already set is kept.
            if (Model == null)
            {
                Model = (M)Activator.CreateInstance(typeof(M));
            }
        }

        public override string GetDescription()
        {
            return Prj.ProjectName;
        }

        public override bool GetHidden()
        {
            // Only GTYesNo.Yes counts as hidden, and any other value reads as visible.
            return Prj.IsHidden == GTYesNo.Yes;
        }

        public override UIElement GetInformationUi()
        {
            return _uiCreator.CreateInfoUi(Model.GetAppViewModel());
        }

        public override long GetKey()
        {
            return Prj.ProjectId;
        }

        public override bool GetLocked()
        {
            return Prj.IsLocked == GTYesNo.Yes;
        }
        public override string GetName()
        {
            return Prj.DisplayName;
        }

        public override IGTIsSortable GetNewSortableViewModel()
        {
            // Creates a fresh instance of the app view model's runtime type, which needs a
            // constructor that accepts this project and the app.
            return (IGTIsSortable)Activator.CreateInstance(Model.GetAppViewModel().GetType(), this, App);
        }

        public override void RefreshCustomGroups()
        {
            // Clearing first drops positions of groups that are no longer associated, so the
            // holder matches the database result.
            GroupPosHolder.Clear();

            List<GTCustomProjectGroupAssocEntity> entities = GTDataBase.GetInstance().GetGroupsForGrouping(Id, ProjectType);

            foreach (GTCustomProjectGroupAssocEntity pair in entities)
            {
                GroupPosHolder.Add(pair.CpgId, pair.Pos);
            }
        }
    }
}
