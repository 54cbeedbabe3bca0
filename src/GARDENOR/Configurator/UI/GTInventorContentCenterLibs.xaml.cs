/*
 * Shows the content-center library entries of one unit: the constructor passes the view model,
 * unit id, usage type and name to the library base control as a content-center library, then binds
 * the grid to that model.
 */
using System.Windows;
using System.Windows.Controls;
using GARDENOR.DApp.Inventor.UI.Admin.Generics;
using GARDENOR.DApp.Inventor.UI.ViewModel;
using GARDENOR.Shared.UI;
using Shared.DB.Model;
using Database.Model.Templates.System.Dto;
using App_Inventor.DApp.Inventor.Enums;
using Shared.DB.Enums;

namespace GARDENOR.Configurator.UI;

/// <summary>
/// Interaktionslogik für GTInventorContentCenterLibs.xaml
/// </summary>
public partial class GTInventorContentCenterLibs : GTLibUserControl
{
  public GTInventorContentCenterLibs(GTInvLibEntryViewModel<GTTblInvContentCenterLibDto, GTTblInvContentCenterLib> model, long id, GTUsageType usageType, string unitName) : base(id, usageType,
    GTInvLibType.ContentCenter, model, unitName)
  {
    InitializeComponent();
    Libs.ItemsSource = model;
    // Project units get no copy column.
    if (usageType == GTUsageType.Project)
      CopyColumn.Visibility = Visibility.Collapsed;
  }
}
