using System.Windows.Controls;

namespace GARDENOR.Shared.DApp.Generic.UI
{
    /// <summary>
    /// The empty bar of a project in the starter, for projects without their own (the default of
    /// GTAbstractProject.CreateViewModel).
    /// </summary>
    public partial class GTGenericCustomizationUi : UserControl
    {
        public GTGenericCustomizationUi()
        {
            InitializeComponent();
        }
    }
}
