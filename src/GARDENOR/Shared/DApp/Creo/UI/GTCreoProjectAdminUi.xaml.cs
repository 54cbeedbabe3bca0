using GARDENOR.Configurator.UI;
using GARDENOR.Configurator.UI.Controls.Projects;
using GARDENOR.Shared.UI.Generics;
using GARDENOR.ViewModel;
using Shared.DB.Enums;

namespace GARDENOR.Shared.DApp.Creo.UI
{
    /// <summary>
    /// The admin page of a Creo project: its settings, and the Windchill and variables tabs whose
    /// controls the project supplies (GTCreoProject.CreateNewAdminUi).
    /// </summary>
    public partial class GTCreoProjectAdminUi : GTUserControl
    {
        public GTCreoProjectAdminUi(long id) : base(id, GTAccessGroupType.Project)
        {
            // The XAML creates the view model as DataContext, so it exists only after this call.
            InitializeComponent();
            (DataContext as GTCreoProjectViewModel)?.FetchData(id);
        }

        /// <summary>
        /// The Windchill tab stays empty until a caller supplies its control.
        /// </summary>
        public void SetWtPresenter(GTWindchillControl windchillControl)
        {
            WtPresenter.Content = windchillControl;
        }

        /// <summary>
        /// The Variables tab stays empty until a caller supplies its control.
        /// </summary>
        public void SetEnvPresenter(GTPrjEnvSettingsControl prjEnvSettingsControl)
        {
            EnvPresenter.Content = prjEnvSettingsControl;
        }
    }
}
