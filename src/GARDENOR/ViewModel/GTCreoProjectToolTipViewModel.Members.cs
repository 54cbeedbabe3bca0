/*
 * Holds the tooltip objects as plain private fields with no logic of their own. Nothing in this
 * part assigns them, so each one stays null until other code of the partial class sets it, and any
 * reader has to cope with null until then.
 */
using GARDENOR.Shared.ViewModel;

namespace GARDENOR.ViewModel
{
    /// <summary>
    /// The backing fields of the numbered ParameterToolTip01-18 properties of
    /// GTCreoProjectToolTipViewModel.NumberedParameters.cs: 01-05 use named fields (licence server,
    /// licence behaviour, borrow duration, maximum and minimum version), 06-18 numbered ones.
    /// </summary>
    public partial class GTCreoProjectToolTipViewModel : GTAbstractToolTipViewModel
    {
        private GTAdminParameterToolTip licServerToolTip;
        private GTAdminParameterToolTip licServerBehaviorToolTip;
        private GTAdminParameterToolTip maxBorrowDurationToolTip;
        private GTAdminParameterToolTip maxVersionToolTip;
        private GTAdminParameterToolTip minVersionToolTip;
        /// <summary>
        /// Numbering starts at 06 because the five named fields above take the first five places. A
        /// new numbered tooltip needs its own field added here in the same style.
        /// </summary>
        private GTAdminParameterToolTip parameterToolTip06;
        private GTAdminParameterToolTip parameterToolTip07;
        private GTAdminParameterToolTip parameterToolTip08;
        private GTAdminParameterToolTip parameterToolTip09;
        private GTAdminParameterToolTip parameterToolTip10;
        private GTAdminParameterToolTip parameterToolTip11;
        private GTAdminParameterToolTip parameterToolTip12;
        private GTAdminParameterToolTip parameterToolTip13;
        private GTAdminParameterToolTip parameterToolTip14;
        private GTAdminParameterToolTip parameterToolTip15;
        private GTAdminParameterToolTip parameterToolTip16;
        private GTAdminParameterToolTip parameterToolTip17;
        private GTAdminParameterToolTip parameterToolTip18;
    }
}
