using System.Windows.Controls;
using GARDENOR.Core.DApp.Creo;

namespace GARDENOR.Shared.DApp.Creo.Definitions.ConfigValidation.UI
{
    /// <summary>
    /// Compares the variables of this program with the start variables of the analysed project
    /// (right) or of another Creo project.
    /// </summary>
    public partial class GTEnvSettingsAnalyze : Page
    {
        public GTEnvSettingsAnalyze()
        {
            InitializeComponent();
            var model = new GTEnvSettingsAnalyzeViewModel(AnalyzeMainWindow.Registry);
            DataContext = model;
            if (AnalyzeMainWindow.Model.Prj.TryGetTarget(out GTCreoProject prj)) model.SelectedRight = prj;
        }
    }
}
