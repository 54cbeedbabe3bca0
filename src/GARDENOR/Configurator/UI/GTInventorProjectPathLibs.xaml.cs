/*
 * Shows project-path library entries for one unit. The caller chooses the list, such as workspace,
 * search paths, project paths or frequent folders, through the library type passed to the base
 * control, and the grid binds to the given model.
 */
using System.Windows;
using System.Windows.Controls;
using GARDENOR.DApp.Inventor.UI.Admin.Generics;
using GARDENOR.DApp.Inventor.UI.ViewModel;
using GARDENOR.Shared.UI;
using Shared.DB.Model;
using Database.Model.Templates.System.Dto;
using Shared.DB.Enums;
using App_Inventor.DApp.Inventor.Enums;

namespace GARDENOR.Configurator.UI;

public partial class GTInventorProjectPathLibs : GTLibUserControl
{
  public GTInventorProjectPathLibs(GTInvLibEntryViewModel<GTTblInvProjectPathLibDto, GTTblInvProjectPathLib> model, GTInvLibType libType, long id, GTUsageType usageType, string unitName) : base(id, usageType, libType, model, unitName)
  {
    InitializeComponent();
    Libs.ItemsSource = model;
    if (usageType == GTUsageType.Project)
      CopyColumn.Visibility = Visibility.Collapsed;
  }
}
