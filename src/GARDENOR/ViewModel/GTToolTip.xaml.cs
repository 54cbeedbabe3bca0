using System.Windows.Controls;

namespace GARDENOR.ViewModel
{
    /// <summary>
    /// The tooltip of a setting: title, parameter, value of the level and default value of the
    /// GTAdminParameterToolTip it is bound to. The main window shows it only while the pointer is
    /// over its owner or the window is active (MainWindow.ToolTip_OnOpened).
    /// </summary>
    public partial class GTToolTip : ToolTip
    {
        public GTToolTip()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Imported statically by GTCreoToolTipViewModel (its TooltipGeneration piece), which uses
        /// none of its members; it has none.
        /// </summary>
        public static class GTToolTipBaseViewModel
        {
        }
    }
}
