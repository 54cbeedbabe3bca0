/*
 * Gives eighteen private numbered properties, ParameterToolTip01 through ParameterToolTip18, that
 * each read and write one GTAdminParameterToolTip field of this partial class, so the tool tips
 * can be reached by number. Numbers 01 to 05 map onto licServerToolTip, licServerBehaviorToolTip,
 * maxBorrowDurationToolTip, maxVersionToolTip and minVersionToolTip in that order, and 06 to 18
 * map onto fields with the same number in their name. Each accessor passes the value straight
 * through without checking, copying or raising any notification, so a null can be stored and read
 * back, and setting a numbered property has the same effect as assigning its field.
 */
using GARDENOR.Shared.ViewModel;

namespace GARDENOR.ViewModel
{
    public partial class GTCreoProjectToolTipViewModel : GTAbstractToolTipViewModel
    {
        /// <summary>
        /// The pairing of number and field exists only in these accessors, so ParameterToolTip03
        /// returns whatever maxBorrowDurationToolTip holds at that moment, and swapping two getters
        /// would swap which tool tip each number reaches.
        /// </summary>
        private GTAdminParameterToolTip ParameterToolTip01
        {
            get { return licServerToolTip; }
            set { this.licServerToolTip = value; }
        }
        private GTAdminParameterToolTip ParameterToolTip02
        {
            get { return licServerBehaviorToolTip; }
            set { this.licServerBehaviorToolTip = value; }
        }
        private GTAdminParameterToolTip ParameterToolTip03
        {
            get { return maxBorrowDurationToolTip; }
            set { this.maxBorrowDurationToolTip = value; }
        }
        private GTAdminParameterToolTip ParameterToolTip04
        {
            get { return maxVersionToolTip; }
            set { this.maxVersionToolTip = value; }
        }
        private GTAdminParameterToolTip ParameterToolTip05
        {
            get { return minVersionToolTip; }
            set { this.minVersionToolTip = value; }
        }
        /// <summary>
        /// From 06 on, the field name repeats the property's two-digit number, so
        /// ParameterToolTip06 reads and writes parameterToolTip06.
        /// </summary>
        private GTAdminParameterToolTip ParameterToolTip06
        {
            get { return parameterToolTip06; }
            set { this.parameterToolTip06 = value; }
        }
        private GTAdminParameterToolTip ParameterToolTip07
        {
            get { return parameterToolTip07; }
            set { this.parameterToolTip07 = value; }
        }
        private GTAdminParameterToolTip ParameterToolTip08
        {
            get { return parameterToolTip08; }
            set { this.parameterToolTip08 = value; }
        }
        private GTAdminParameterToolTip ParameterToolTip09
        {
            get { return parameterToolTip09; }
            set { this.parameterToolTip09 = value; }
        }
        private GTAdminParameterToolTip ParameterToolTip10
        {
            get { return parameterToolTip10; }
            set { this.parameterToolTip10 = value; }
        }
        private GTAdminParameterToolTip ParameterToolTip11
        {
            get { return parameterToolTip11; }
            set { this.parameterToolTip11 = value; }
        }
        private GTAdminParameterToolTip ParameterToolTip12
        {
            get { return parameterToolTip12; }
            set { this.parameterToolTip12 = value; }
        }
        private GTAdminParameterToolTip ParameterToolTip13
        {
            get { return parameterToolTip13; }
            set { this.parameterToolTip13 = value; }
        }
        private GTAdminParameterToolTip ParameterToolTip14
        {
            get { return parameterToolTip14; }
            set { this.parameterToolTip14 = value; }
        }
        private GTAdminParameterToolTip ParameterToolTip15
        {
            get { return parameterToolTip15; }
            set { this.parameterToolTip15 = value; }
        }
        private GTAdminParameterToolTip ParameterToolTip16
        {
            get { return parameterToolTip16; }
            set { this.parameterToolTip16 = value; }
        }
        private GTAdminParameterToolTip ParameterToolTip17
        {
            get { return parameterToolTip17; }
            set { this.parameterToolTip17 = value; }
        }
        /// <summary>
        /// ParameterToolTip18 is the highest number here, and no numbered property wraps a field
        /// past parameterToolTip18.
        /// </summary>
        private GTAdminParameterToolTip ParameterToolTip18
        {
            get { return parameterToolTip18; }
            set { this.parameterToolTip18 = value; }
        }
    }
}
