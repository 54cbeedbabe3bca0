/*
 * Holds one admin-parameter tooltip object per administrative setting as public properties of the
 * Inventor tooltip view model, so a view can bind each setting's tooltip by property name. The
 * PostSharp NotifyPropertyChanged aspect on the class adds change notification to these automatic
 * properties, so assigning a new tooltip object after binding also refreshes the view.
 */
using GARDENOR.Base.Logging;
using GARDENOR.Base.Localization;
using GARDENOR.Base.Security;
using GARDENOR.Base.Security.Permission;
using GARDENOR.Base.ViewModel;
using GARDENOR.DevTools;
using GARDENOR.Shared.BLL.Command;
using GARDENOR.Shared.DApp.Inventor.AddIn.Commands;
using GARDENOR.Shared.DApp.Inventor.Settings;
using GARDENOR.Shared.ViewModel;
using GARDENOR.ViewModel;
using GARDENOR.ViewModel.Enums;
using GARDENOR.ViewModel.Shared;
using PostSharp.Patterns.Model;
using PostSharp.Patterns.Threading;

namespace GARDENOR.Shared.DApp.Inventor.UI.ToolTips
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public partial class GTInventorToolTipViewModel : GTAbstractToolTipViewModel
    {

        #region Properties

        /// <summary>
        /// No property here has an initializer, so each one is null until it is assigned, and
        /// bindings to its members show nothing until then.
        /// </summary>
        public GTAdminParameterToolTip Data { get; set; }

        public GTAdminParameterToolTip CopyAddIns { get; set; }

        public GTAdminParameterToolTip CopyApplConfig { get; set; }

        public GTAdminParameterToolTip DefaultLicBorrowDuration { get; set; }

        public GTAdminParameterToolTip DelApplConfig { get; set; }

        public GTAdminParameterToolTip CopyCustomFile { get; set; }

        public GTAdminParameterToolTip MaxLicBorrowDuration { get; set; }

        /// <summary>
        /// The numbered tooltips work like the named ones: each setter replaces the whole tooltip
        /// object and raises a change notification.
        /// </summary>
        public GTAdminParameterToolTip adminToolTipFour { get; set; }

        public GTAdminParameterToolTip adminToolTipFive { get; set; }
        public GTAdminParameterToolTip adminToolTipSix { get; set; }

        public GTAdminParameterToolTip adminToolTipSeven { get; set; }

        public GTAdminParameterToolTip adminToolTipEight { get; set; }

        public GTAdminParameterToolTip adminToolTipNine { get; set; }
        public GTAdminParameterToolTip adminToolTipTen { get; set; }

        public GTAdminParameterToolTip adminToolTipEleven { get; set; }

        public GTAdminParameterToolTip StartupFolder { get; set; }

        public GTAdminParameterToolTip SyncBeforeProjectStart { get; set; }

        public GTAdminParameterToolTip UiLocation { get; set; }

        public GTAdminParameterToolTip UserConfigDir { get; set; }

        public GTAdminParameterToolTip UserCustomFile { get; set; }

        public GTAdminParameterToolTip UiPath { get; set; }

        /// <summary>
        /// Because every setter is public, any code holding this view model can swap a tooltip at
        /// any time.
        /// </summary>
        public GTAdminParameterToolTip UserApplConfig { get; set; }

        #endregion

    }
}
