/*
 * Project type for the direct-drafting app, built on the generic project with the Creo project
 * DTO. It reuses the app's view model handler, adds a drafting view model once, sorts into the
 * DirectDrafting group, and does no revalidation of its model.
 */
using AutoProjectApp.DApp;
using AutoProjectApp.DApp.CedDrafting.UI;
using Database.Model.Templates.System;
using GongSolutions.Wpf.DragDrop;
using GARDENOR.Shared.DApp.CedDrafting.UI;
using GARDENOR.Shared.DApp.Project;
using GARDENOR.Shared.DB.DTO;
using PostSharp.Patterns.Model;
using GARDENOR.Shared.DApp.CedDrafting;
using Shared.Enums;
using Shared.Util;
using System.Windows;
using PostSharp.Extensibility;

#pragma warning  disable CA1416 // This call site is reachable on all platforms

namespace GARDENOR.Core.DApp.CedDrafting
{
    /// <summary> Defines the <see cref="GTDraftingProject"/>. </summary>
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public sealed class GTDraftingProject : GTGenericProject<
        GTCreoProjectDto,
        GTDraftingApp,
        IGTAutoProjectSystemEnvs,
        GTDraftingViewModelHandler,
        GTDraftingAppUiCreator,
        GTAutoProjectLicenseContext>
    {
        /// <summary>
        /// All arguments are passed to the base constructor unchanged.
        /// </summary>
        public GTDraftingProject(GTDraftingApp app, GTCreoProjectDto prj, IGTAutoProjectSystemEnvs sysEnv, GTAutoProjectLicenseContext licenseContext) : base(app, prj, sysEnv, licenseContext)
        {
        }

        public override void CreateViewModel(GTDraftingApp app)
        {
            // Both assignments run only when the value is still null, so calling this again keeps
            // the existing handler and view model.
            Model ??= app.ViewModelHandler;
            Model.AppViewModel ??= new GTDraftingViewModel(this, app);
        }

        public override JalleMexGrouping GetDefaultGrouping()
        {
            return JalleMexGrouping.DirectDrafting;
        }

        /// <summary>
        /// Neither a full nor a partial revalidation changes anything for this project type.
        /// </summary>
        public override void ReValidateModel(bool fullValidation)
        {
        }
    }
}
