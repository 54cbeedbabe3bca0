/*
 * Lists protein library entries from the given view model, which is passed to the GTLibUserControl
 * base and also bound directly as the items of Libs.
 */
using App_Inventor.DApp.Inventor.Enums;
using GARDENOR.DApp.Inventor.UI.ViewModel;
using GARDENOR.DApp.Inventor.UI.Admin.Generics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace GARDENOR.Configurator.UI
{
    public partial class GTInventorProteinLibs : GTLibUserControl
    {
        public GTInventorProteinLibs(GTInvLibEntryViewModel<Database.Model.Templates.System.Dto.GTTblInvProteinLibDto, global::Shared.DB.Model.GTTblInvProteinLib> model, GTInvLibType libType, long id, global::Shared.DB.Enums.GTUsageType usageType, string unitName) : base(id, usageType, libType, model, unitName)
        {
            InitializeComponent();
            this.Libs.ItemsSource = model;
            // Project usage hides the copy column, so this list offers copying to other units only
            // for other usage types.
            if (usageType == global::Shared.DB.Enums.GTUsageType.Project) this.CopyColumn.Visibility = Visibility.Collapsed;
        }
    }
}
