using System.Windows.Controls;
using System.Windows.Documents;
using CreoApp.DApp.Creo.UI.Info;
using GARDENOR.Core.DApp.Creo;

namespace GARDENOR.Shared.DApp.Creo.Definitions.ConfigValidation.UI
{
    /// <summary>
    /// The start page of the configuration analysis window: the document of the analysed project,
    /// its sections in the order of their anchors (network a_2, starter app a_3, added variables
    /// a_4, synchronization a_5, licensing a_6, the appendix of all variables a_18).
    /// </summary>
    public partial class JalleMexInformation : Page
    {
        public JalleMexInformation()
        {
            InitializeComponent();
            var model = AnalyzeMainWindow.Model;
            if (!model.Prj.TryGetTarget(out GTCreoProject prj)) return;

            var document = new FlowDocument();
            GTPrjInfoPageNetwork.Create(model, prj, document, true);
            GTPrjInfoPageStarterApp.Create(model, prj, document, true);
            GTPrjInfoPageAddEnvVariables.Create(model, prj, document, true);
            GTPrjInfoPageSynchronization.Create(model, prj, document, true);
            GTPrjInfoPageLicense.Create(model, prj, document, true);
            GTPrjInfoPageEnvSettings.Create(model, prj, document, true);
            Document.Document = document;
        }
    }
}
