using System.Windows.Controls;
using GARDENOR.Core.DApp.Creo;

namespace GARDENOR.Shared.DApp.Creo.Definitions.ConfigValidation.UI
{
    /// <summary>
    /// Compares the config options of the analysed project (left) with those of another Creo
    /// project.
    /// </summary>
    public partial class GTConfigCompare : Page
    {
        public GTConfigCompare()
        {
            InitializeComponent();
            var model = new GTCompareViewModel(AnalyzeMainWindow.Registry);
            DataContext = model;
            if (AnalyzeMainWindow.Model.Prj.TryGetTarget(out GTCreoProject prj)) model.SelectedLeft = prj;
        }
    }
}
