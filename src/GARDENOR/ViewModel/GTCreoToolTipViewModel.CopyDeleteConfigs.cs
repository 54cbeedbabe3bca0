/*
 * Declares, as one part of a partial view model deriving from GTAbstractToolTipViewModel, a set of
 * GTAdminParameterToolTip slots, one per admin parameter. The public ones are auto-properties with
 * public setters, so callers assign and read each tooltip object directly. Nothing here creates
 * them, so each starts as null until set.
 */
using GARDENOR.Shared.Model;
using GARDENOR.Shared.ViewModel;
using PostSharp.Aspects;
using PostSharp.Extensibility;
using PostSharp.Patterns.Model;
using PostSharp.Reflection;

namespace GARDENOR.ViewModel
{
    public partial class GTCreoToolTipViewModel : GTAbstractToolTipViewModel
    {
        /// <summary>
        /// These seven private fields have no accessor here, so only other members of this partial
        /// class can read or set them.
        /// </summary>
        private GTAdminParameterToolTip extraToolTipY;

        private GTAdminParameterToolTip extraToolTipZ;

        private GTAdminParameterToolTip extraToolTipA;

        private GTAdminParameterToolTip extraToolTipB;

        private GTAdminParameterToolTip extraToolTipC;

        private GTAdminParameterToolTip extraToolTipD;

        private GTAdminParameterToolTip extraToolTipE;

        /// <summary>
        /// No validation: any value, including null, is stored as given and read back unchanged.
        /// </summary>
        public GTAdminParameterToolTip ConfigFileLocation { get; set; }

        public GTAdminParameterToolTip ConfigInHome { get; set; }

        public GTAdminParameterToolTip CopyConfigPro { get; set; }

        public GTAdminParameterToolTip CopyConfigSup { get; set; }

        public GTAdminParameterToolTip CopyConfigUi { get; set; }

        public GTAdminParameterToolTip CopyConfigVal { get; set; }

        public GTAdminParameterToolTip CreoAgentHome { get; set; }


        public GTAdminParameterToolTip DefaultBorrowDuration { get; set; }

        /// <summary>
        /// Each Del property is a separate slot, so assigning one leaves the others untouched.
        /// </summary>
        public GTAdminParameterToolTip DelConfigProInHome { get; set; }

        public GTAdminParameterToolTip DelConfigProInStart { get; set; }

        public GTAdminParameterToolTip DelConfigProInText { get; set; }

        public GTAdminParameterToolTip DelConfigSupInText { get; set; }

        public GTAdminParameterToolTip DelConfigUiInHome { get; set; }

        public GTAdminParameterToolTip DelConfigUiInStart { get; set; }

        public GTAdminParameterToolTip DelConfigUiInText { get; set; }

    }
}
