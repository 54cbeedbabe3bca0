/*
 * Adds to the partial tool-tip view model fifteen private, settable properties, each holding one
 * GTAdminParameterToolTip, with no logic of their own.
 */
using GARDENOR.Shared.ViewModel;
using PostSharp.Patterns.Model;
using PostSharp.Patterns.Threading;

namespace GARDENOR.ViewModel
{
    public partial class GTCreoToolTipViewModel : GTAbstractToolTipViewModel
    {
        /// <summary>
        /// Each slot has no initializer, so it holds its type's default value until some code in
        /// this class assigns it; readers must allow for that.
        /// </summary>
        private GTAdminParameterToolTip ParameterToolTip012 { get; set; }
        private GTAdminParameterToolTip ParameterToolTip022 { get; set; }
        private GTAdminParameterToolTip ParameterToolTip032 { get; set; }
        private GTAdminParameterToolTip ParameterToolTip042 { get; set; }
        private GTAdminParameterToolTip ParameterToolTip052 { get; set; }
        private GTAdminParameterToolTip ParameterToolTip062 { get; set; }
        private GTAdminParameterToolTip ParameterToolTip072 { get; set; }
        private GTAdminParameterToolTip ParameterToolTip082 { get; set; }
        private GTAdminParameterToolTip ParameterToolTip092 { get; set; }
        private GTAdminParameterToolTip ParameterToolTip102 { get; set; }
        private GTAdminParameterToolTip ParameterToolTip112 { get; set; }
        private GTAdminParameterToolTip ParameterToolTip122 { get; set; }
        private GTAdminParameterToolTip ParameterToolTip132 { get; set; }
        private GTAdminParameterToolTip ParameterToolTip142 { get; set; }
        /// <summary>
        /// Being private, these slots can be read or set only from code inside
        /// GTCreoToolTipViewModel, including its other partial parts.
        /// </summary>
        private GTAdminParameterToolTip ParameterToolTip152 { get; set; }
    }
}
