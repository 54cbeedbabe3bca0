/*
 * Code-behind for the free-style project admin control: it builds the UI, loads the project by id
 * and opens the apps help page.
 */
using GARDENOR.Shared.UI.Generics;
using GARDENOR.ViewModel;
using System.Windows;
using Shared.Messages.Impl;
using Shared.Messages;
using Shared.DB.Enums;

namespace GARDENOR.Shared.DApp.FreeStyle.UI
{
    public partial class GTFreeStyleProjectAdminUi : GTUserControl
    {
        public GTFreeStyleProjectAdminUi(long id) : base(id, GTAccessGroupType.Project)
        {
            InitializeComponent();
            (DataContext as GTFreeStyleProjectViewModel)?.FetchData(id);

            GTMessenger.Send(new GTHelpBrowseMessage("proj_apps.html"));
        }
    }
}
