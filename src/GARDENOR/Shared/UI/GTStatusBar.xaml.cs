using GARDENOR.ViewModel;
using Shared.AppStatus;

namespace GARDENOR.Shared.UI
{
    /// <summary>
    /// The status bar of the main window, on the configurator's or the starter's view model.
    /// </summary>
    public partial class GTStatusBar
    {
        public GTStatusBar()
        {
            InitializeComponent();
            DataContext = GTGlobals.AppStatus.Contains(GTAppStates.Admin)
                ? new GTStatusBarAdminModelView()
                : new GTStatusBarStarterModelView();
        }
    }
}
