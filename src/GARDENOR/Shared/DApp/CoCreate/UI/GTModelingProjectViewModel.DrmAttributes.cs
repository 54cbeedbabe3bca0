/*
 * Adds one more part of the partial project view model: a yes/no flag and five free-text
 * auto-properties with no logic of their own, which the class-level PostSharp aspect instruments
 * for property-change notification.
 */
using GARDENOR.Shared.DApp.CoCreate.UI.ToolTips;
using GARDENOR.Shared.MessageCenter.UI.ViewModel;
using GARDENOR.Shared.ViewModel;
using Microsoft.Extensions.DependencyInjection;
using PostSharp.Patterns.Model;
using Shared.DApp.ErrorHandling.Logging;
using Shared.DApp.Generic;
using Shared.DApp.Popups.Helpers;
using Shared.Domain.Objects.ELROTRA.Archive;
using Shared.Enums.ELROTRA;

namespace GARDENOR.Shared.DApp.CoCreate.UI
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public partial class GTModelingProjectViewModel : GTAbstractProjectViewModel<GTCedProjectToolTipViewModel>, IGTIsSortable
    {
        /// <summary>
        /// Starts as Yes for every new instance until something assigns another value.
        /// </summary>
        public GTYesNo DRMYesNo { get; set; } = GTYesNo.Yes;
        public string VisualNumber { get; set; }
        public string InternalNumber { get; set; }
        public string ExtendedDescription { get; set; }
        public string Description { get; set; }
        public string GeneralAttribute1 { get; set; }
    }
}
