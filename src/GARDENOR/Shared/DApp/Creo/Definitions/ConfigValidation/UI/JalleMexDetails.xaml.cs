using System.Windows.Controls;

namespace GARDENOR.Shared.DApp.Creo.Definitions.ConfigValidation.UI
{
    /// <summary>
    /// The config files and batches that a start of the analysed project reads.
    /// </summary>
    public partial class JalleMexDetails : Page
    {
        public JalleMexDetails()
        {
            InitializeComponent();
            DataContext = new JalleMexDetailViewModel(AnalyzeMainWindow.Model);
        }
    }
}
