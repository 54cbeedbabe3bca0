/*
 * Holds a set of GTAdminParameterToolTip objects as settable properties in this part of the
 * partial view model. Each property carries PostSharp's [NotifyPropertyChanged], so assigning a
 * new tooltip object raises a change notification that bound views can react to.
 */
using PostSharp.Patterns.Model;
using GARDENOR.Shared.ViewModel;

namespace GARDENOR.ViewModel
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public partial class GTCreoToolTipViewModel : GTAbstractToolTipViewModel
    {
        #region Declarations
        /// <summary>
        /// These first four properties add new names. Replacing one of these objects raises a
        /// notification, but changing a field inside the same object is not reported by this
        /// property.
        /// </summary>
        [NotifyPropertyChanged]
        public GTAdminParameterToolTip UiFileLocation { get; set; }
        [NotifyPropertyChanged]
        public GTAdminParameterToolTip UserConfigDir { get; set; }
        [NotifyPropertyChanged]
        public GTAdminParameterToolTip UserConfigPro { get; set; }
        [NotifyPropertyChanged]
        public GTAdminParameterToolTip UserConfigUi { get; set; }
        /// <summary>
        /// The new modifier hides any inherited member with this name. Code that holds the object
        /// typed as GTAbstractToolTipViewModel reads the inherited member, not this one, so a value
        /// set here is not seen through that reference.
        /// </summary>
        [NotifyPropertyChanged]
        public new GTAdminParameterToolTip TmpFolderView { get; set; }
        [NotifyPropertyChanged]
        public new GTAdminParameterToolTip ThumbnailActivateView { get; set; }
        [NotifyPropertyChanged]
        public new GTAdminParameterToolTip Multithreading { get; set; }
        [NotifyPropertyChanged]
        public new GTAdminParameterToolTip UploadStandardLayout { get; set; }
        [NotifyPropertyChanged]
        public new GTAdminParameterToolTip LayoutPerTurn { get; set; }
        [NotifyPropertyChanged]
        public new GTAdminParameterToolTip ThumbnailWriteAccess { get; set; }
        /// <summary>
        /// The eight UploadFusionView properties follow the same hiding and notification pattern as
        /// TmpFolderView above.
        /// </summary>
        [NotifyPropertyChanged]
        public new GTAdminParameterToolTip UploadFusionViewReq { get; set; }
        [NotifyPropertyChanged]
        public new GTAdminParameterToolTip UploadFusionViewRel { get; set; }
        [NotifyPropertyChanged]
        public new GTAdminParameterToolTip UploadFusionViewBac { get; set; }
        [NotifyPropertyChanged]
        public new GTAdminParameterToolTip UploadFusionViewBtm { get; set; }
        [NotifyPropertyChanged]
        public new GTAdminParameterToolTip UploadFusionViewFro { get; set; }
        [NotifyPropertyChanged]
        public new GTAdminParameterToolTip UploadFusionViewLef { get; set; }
        [NotifyPropertyChanged]
        public new GTAdminParameterToolTip UploadFusionViewRig { get; set; }
        [NotifyPropertyChanged]
        public new GTAdminParameterToolTip UploadFusionViewTop { get; set; }
        #endregion Declarations
           
    }
}
