/*
 * Gives the inventor tooltip view model eleven private properties, each a plain pass-through to
 * the field of matching name that holds a GTAdminParameterToolTip.
 */
using GARDENOR.Shared.ViewModel;
using GARDENOR.ViewModel;

namespace GARDENOR.Shared.DApp.Inventor.UI.ToolTips
{
    public partial class GTInventorToolTipViewModel : GTAbstractToolTipViewModel
    {
        #region Properties
        /// <summary>
        /// Getter and setter add no null check or change notification, so a set replaces the field
        /// directly and a get returns exactly what the field holds; the ten properties below behave
        /// the same way.
        /// </summary>
        private GTAdminParameterToolTip AdminToolTipOne { get => adminToolTipOne; set => adminToolTipOne = value; }
        private GTAdminParameterToolTip AdminToolTipTwo { get => adminToolTipTwo; set => adminToolTipTwo = value; }
        private GTAdminParameterToolTip AdminToolTipThree { get => adminToolTipThree; set => adminToolTipThree = value; }
        private GTAdminParameterToolTip AdminToolTipFour { get => adminToolTipFour; set => adminToolTipFour = value; }
        private GTAdminParameterToolTip AdminToolTipFive { get => adminToolTipFive; set => adminToolTipFive = value; }
        private GTAdminParameterToolTip AdminToolTipSix { get => adminToolTipSix; set => adminToolTipSix = value; }
        private GTAdminParameterToolTip AdminToolTipSeven { get => adminToolTipSeven; set => adminToolTipSeven = value; }
        private GTAdminParameterToolTip AdminToolTipEight { get => adminToolTipEight; set => adminToolTipEight = value; }
        private GTAdminParameterToolTip AdminToolTipNine { get => adminToolTipNine; set => adminToolTipNine = value; }
        private GTAdminParameterToolTip AdminToolTipTen { get => adminToolTipTen; set => adminToolTipTen = value; }
        /// <summary>
        /// Being private, these accessors can be used only by code inside this partial class, not
        /// by other types.
        /// </summary>
        private GTAdminParameterToolTip AdminToolTipEleven { get => adminToolTipEleven; set => adminToolTipEleven = value; }
        #endregion
    }
}
