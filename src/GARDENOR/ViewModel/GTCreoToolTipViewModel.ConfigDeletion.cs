/*
 * Holds one GTAdminParameterToolTip per admin parameter for GTCreoToolTipViewModel, fourteen in
 * all. Each value sits in a private field and is exposed through a property whose getter and
 * setter touch only that field. Nothing in this part of the class fills the values or raises
 * change notification, so a reader sees whatever some caller last assigned.
 */
using GARDENOR.Clients.Interface;
using GARDENOR.Delivery;
using GARDENOR.Shared.ViewModel;
using PostSharp.Patterns.Contracts;
using PostSharp.Patterns.Model;

namespace GARDENOR.ViewModel
{
    public partial class GTCreoToolTipViewModel : GTAbstractToolTipViewModel
    {
        #region Private Members
        /// <summary>
        /// Each field backs exactly one property below. The fields are private to the whole partial
        /// class, so other parts of the class can also set them directly without going through the
        /// property.
        /// </summary>
        private GTAdminParameterToolTip _defaultBorrowDuration;
        private GTAdminParameterToolTip _delConfigProInHome;
        private GTAdminParameterToolTip _delConfigProInStart;
        private GTAdminParameterToolTip _delConfigProInText;
        private GTAdminParameterToolTip _delConfigSupInText;
        private GTAdminParameterToolTip _delConfigUiInHome;
        private GTAdminParameterToolTip _delConfigUiInStart;
        private GTAdminParameterToolTip _delConfigUiInText;
        /// <summary>
        /// The spelling differs from its property DelConfigVal. The pairing exists only in that
        /// property's accessors, so a rename must update the field and both accessors together.
        /// </summary>
        private GTAdminParameterToolTip _delCofigVal;
        private GTAdminParameterToolTip _enableStopBatches;
        private GTAdminParameterToolTip _getLicExtensions;
        private GTAdminParameterToolTip _getUsedBy;
        private GTAdminParameterToolTip _lang;
        private GTAdminParameterToolTip _maxBorrowDuration;
        #endregion

        #region public properties

        /// <summary>
        /// The setter stores the value as given, with no validation. A null or replacement tooltip
        /// therefore takes effect on the next read, and the getter returns what was last stored.
        /// </summary>
        public GTAdminParameterToolTip DefaultBorrowDuration
        {
            get { return _defaultBorrowDuration; }
            set { _defaultBorrowDuration = value; }
        }

        public GTAdminParameterToolTip DelConfigProInHome
        {
            get { return _delConfigProInHome; }
            set { _delConfigProInHome = value; }
        }

        public GTAdminParameterToolTip DelConfigProInStart
        {
            get { return _delConfigProInStart; }
            set { _delConfigProInStart = value; }
        }

        public GTAdminParameterToolTip DelConfigProInText
        {
            get { return _delConfigProInText; }
            set { _delConfigProInText = value; }
        }

        public GTAdminParameterToolTip DelConfigSupInText
        {
            get { return _delConfigSupInText; }
            set { _delConfigSupInText = value; }
        }

        public GTAdminParameterToolTip DelConfigUiInHome
        {
            get { return _delConfigUiInHome; }
            set { _delConfigUiInHome = value; }
        }

        public GTAdminParameterToolTip DelConfigUiInStart
        {
            get { return _delConfigUiInStart; }
            set { _delConfigUiInStart = value; }
        }

        public GTAdminParameterToolTip DelConfigUiInText
        {
            get { return _delConfigUiInText; }
            set { _delConfigUiInText = value; }
        }

        /// <summary>
        /// Reads and writes _delCofigVal, not a field named after the property.
        /// </summary>
        public GTAdminParameterToolTip DelConfigVal
        {
            get { return _delCofigVal; }
            set { _delCofigVal = value; }
        }

        public GTAdminParameterToolTip EnableStopBatches
        {
            get { return _enableStopBatches; }
            set { _enableStopBatches = value; }
        }

        public GTAdminParameterToolTip GetLicExtensions
        {
            get { return _getLicExtensions; }
            set { _getLicExtensions = value; }
        }

        public GTAdminParameterToolTip GetUsedBy
        {
            get { return _getUsedBy; }
            set { _getUsedBy = value; }
        }

        public GTAdminParameterToolTip Lang
        {
            get { return _lang; }
            set { _lang = value; }
        }

        /// <summary>
        /// Last of the fourteen pass-through properties. Adding another parameter means a new
        /// private field plus a property that follows the same pattern.
        /// </summary>
        public GTAdminParameterToolTip MaxBorrowDuration
        {
            get { return _maxBorrowDuration; }
            set { _maxBorrowDuration = value; }
        }

        #endregion
    }
}
