using GARDENOR.Shared.DApp.Generic.ViewModel;
using Shared.Enums.ELROTRA;

namespace GARDENOR.Shared.DApp.Inventor.UI
{
    /// <summary>
    /// The stores that CanSelectMode and HasShowErrorFlag of GTInventorInfoViewModel.cs forward to.
    /// </summary>
    public partial class GTInventorInfoViewModel : GTGenericInfoViewModel
    {
        /// <summary>
        /// Holds the value of CanSelectMode.
        /// </summary>
        private GTYesNo CanSelectModeStore { get; set; }

        /// <summary>
        /// Holds the value of HasShowErrorFlag.
        /// </summary>
        private bool IsActive { get; set; }
    }
}
