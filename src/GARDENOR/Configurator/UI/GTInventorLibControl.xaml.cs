/*
 * Builds one library panel for a unit or group: seven library lists, each with its own new view
 * model, go into the panel's sections, and the group is registered in the global active group
 * list. The expander handlers set section heights on collapse and expand.
 */
using System.Windows;
using System.Windows.Controls;
using GARDENOR.Configurator.UI;
using GARDENOR.DApp.Inventor.UI.ViewModel;
using Shared.DB.Enums;
using GARDENOR.Shared.UI.Generics;
using Shared.DB.Model;
using Database.Model.Templates.System.Dto;
using App_Inventor.DApp.Inventor.Enums;

namespace GARDENOR.Configurator.UI;

public partial class GTInventorLibControl
{
  public GTInventorLibControl(long id, GTAccessGroupType type, string name) : base(id, type)
  {
    InitializeComponent();
    // Only the project access type gives project usage; every other type gets the enum's default
    // value, and project usage hides the copy column in each list.
    var usageType = type == GTAccessGroupType.Project ? GTUsageType.Project : default;
    //APPEARANCE
    AppearanceLibs.Content = new GTInventorProteinLibs(new GTInvLibEntryViewModel<GTTblInvProteinLibDto, GTTblInvProteinLib>(), GTInvLibType.Appearance, id, usageType, name);
    //PHYSICAL
    MaterialLibs.Content = new GTInventorProteinLibs(new GTInvLibEntryViewModel<GTTblInvProteinLibDto, GTTblInvProteinLib>(), GTInvLibType.Physical, id, usageType, name);
    //WORKPACE
    Workspace.Content = new GTInventorProjectPathLibs(new GTInvLibEntryViewModel<GTTblInvProjectPathLibDto, GTTblInvProjectPathLib>(), GTInvLibType.Workspace, id, usageType, name);
    //SEARCH PATHS
    SearchPaths.Content = new GTInventorProjectPathLibs(new GTInvLibEntryViewModel<GTTblInvProjectPathLibDto, GTTblInvProjectPathLib>(), GTInvLibType.Workgroup, id, usageType, name);
    //PROJECT PATHS
    ProjectPathLibs.Content = new GTInventorProjectPathLibs(new GTInvLibEntryViewModel<GTTblInvProjectPathLibDto, GTTblInvProjectPathLib>(), GTInvLibType.Library, id, usageType, name);
    //FREQUENT FOLDER
    FrequentSubfolders.Content = new GTInventorProjectPathLibs(new GTInvLibEntryViewModel<GTTblInvProjectPathLibDto, GTTblInvProjectPathLib>(), GTInvLibType.FrequentlyUsedFolder, id, usageType, name);
    //CONTENT CENTER
    ContentCenterLibs.Content = new GTInventorContentCenterLibs(new GTInvLibEntryViewModel<GTTblInvContentCenterLibDto, GTTblInvContentCenterLib>(), id, usageType, name);
    // Because every panel registers itself here, the hosting control clears this list before it
    // builds its panels.
    GTGlobals.ActiveGroups.Add(new GTActiveGroupItem(name, id, type));
    NameBlock.Header = name;
  }

  private void Inventor_Lib_Section_OnCollapsed(object sender, RoutedEventArgs e)
  {
    if (sender is not Expander expander)
      return;
    // Collapsed sections get a fixed height of 30, whichever section it is.
    expander.Height = 30;
  }

  private void Inventor_Lib_Section_OnExpanded(object sender, RoutedEventArgs e)
  {
    if (sender is not Expander expander)
      return;
    // The expander named Inventor_Lib_Section3_Values opens to 105, every other section to 150.
    expander.Height = expander.Name == "Inventor_Lib_Section3_Values" ? 105 : 150;
  }
}
