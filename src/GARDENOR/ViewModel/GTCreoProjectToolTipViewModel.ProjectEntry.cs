/*
 * Declares fourteen settable GTAdminParameterToolTip properties on this part of the tooltip view
 * model, one for each named project setting, with no logic of its own.
 */
using GARDENOR.Clients;
using GARDENOR.Shared.Extensions;
using GARDENOR.Shared.Helper;
using GARDENOR.Shared.ViewModel;
using GARDENOR.ViewModel.Basic;
using GARDENORModelTools;

namespace GARDENOR.ViewModel;

public partial class GTCreoProjectToolTipViewModel : GTAbstractToolTipViewModel
{
    /// <summary>
    /// Every property here is a plain auto-property with a public setter, so any caller can replace
    /// a whole tooltip object, and assigning one raises no change notification.
    /// </summary>
    public GTAdminParameterToolTip AppType { get; set; }
    public GTAdminParameterToolTip DataDir { get; set; }
    public GTAdminParameterToolTip ApplProjectDir { get; set; }
    public GTAdminParameterToolTip Comment { get; set; }
    public GTAdminParameterToolTip CreoAgentHome { get; set; }
    public GTAdminParameterToolTip DisplayName { get; set; }
    public GTAdminParameterToolTip ExternStartCmd { get; set; }
    public GTAdminParameterToolTip ExternStartCmdArgs { get; set; }
    public GTAdminParameterToolTip IsHidden { get; set; }
    public GTAdminParameterToolTip IsLocked { get; set; }
    public GTAdminParameterToolTip PtcWfRoot { get; set; }
    public GTAdminParameterToolTip Release { get; set; }
    public GTAdminParameterToolTip ProjectName { get; set; }
    public GTAdminParameterToolTip DefaultBorrowDuration { get; set; }
}
