/*
 * Gives this partial tooltip view model thirteen private properties, each a plain pass-through to
 * the same-numbered adminToolTip field of type GTAdminParameterToolTip. Reading returns the field
 * as stored. Assigning replaces it with no checks, no null handling and no change notification, so
 * setting a tooltip through a property has the same effect as writing the field directly.
 */
using GARDENOR.Shared.ViewModel;
using GARDENOR.ViewModel;

namespace GARDENOR.Shared.DApp.CoCreate.UI.ToolTips
{
    public partial class GTCedToolTipViewModel : GTAbstractToolTipViewModel
    {
        #region Private Properties

        /// <summary>
        /// Properties 1 to 13 all share this shape, and each name's number matches its field's
        /// number, so AdminToolTip4 reads and writes adminToolTip4 and no other.
        /// </summary>
        private GTAdminParameterToolTip AdminToolTip1
        {
            get => this.adminToolTip1;
            // A null value is stored as given, and later reads return that null.
            set => this.adminToolTip1 = value;
        }

        private GTAdminParameterToolTip AdminToolTip2
        {
            get => this.adminToolTip2;
            set => this.adminToolTip2 = value;
        }

        private GTAdminParameterToolTip AdminToolTip3
        {
            get => this.adminToolTip3;
            set => this.adminToolTip3 = value;
        }

        private GTAdminParameterToolTip AdminToolTip4
        {
            get => this.adminToolTip4;
            set => this.adminToolTip4 = value;
        }

        private GTAdminParameterToolTip AdminToolTip5
        {
            get => this.adminToolTip5;
            set => this.adminToolTip5 = value;
        }

        private GTAdminParameterToolTip AdminToolTip6
        {
            get => this.adminToolTip6;
            set => this.adminToolTip6 = value;
        }

        private GTAdminParameterToolTip AdminToolTip7
        {
            get => this.adminToolTip7;
            set => this.adminToolTip7 = value;
        }

        private GTAdminParameterToolTip AdminToolTip8
        {
            get => this.adminToolTip8;
            set => this.adminToolTip8 = value;
        }

        private GTAdminParameterToolTip AdminToolTip9
        {
            get => this.adminToolTip9;
            set => this.adminToolTip9 = value;
        }

        private GTAdminParameterToolTip AdminToolTip10
        {
            get => this.adminToolTip10;
            set => this.adminToolTip10 = value;
        }

        private GTAdminParameterToolTip AdminToolTip11
        {
            get => this.adminToolTip11;
            set => this.adminToolTip11 = value;
        }

        private GTAdminParameterToolTip AdminToolTip12
        {
            get => this.adminToolTip12;
            set => this.adminToolTip12 = value;
        }

        /// <summary>
        /// Last of the series, so it maps to adminToolTip13.
        /// </summary>
        private GTAdminParameterToolTip AdminToolTip13
        {
            get => this.adminToolTip13;
            set => this.adminToolTip13 = value;
        }

        #endregion
    }
}
