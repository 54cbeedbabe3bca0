using System.Linq;
using System.Windows;
using CommunityToolkit.Mvvm.DependencyInjection;
using GARDENOR.Configurator.UI;
using GARDENOR.Core;
using GARDENOR.Core.DApp.Creo;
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
            AnalyzeButton.Visibility = GTGlobals.UserRights.CanSeeAnalyze ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Opens the configuration analysis of this project with the information the project
        /// holds (its GTCreoInfoViewModel).
        /// </summary>
        private void Analyze_Click(object sender, RoutedEventArgs e)
        {
            var registry = Ioc.Default.GetService<JalleMexRegistry>();
            var model = registry?.OfType<GTCreoProject>().FirstOrDefault(p => p.Id == _id)?.Model?.AppViewModel;
            if (model != null) new AnalyzeMainWindow(model, registry).Show();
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
