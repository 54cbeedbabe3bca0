/*
 * Fills the detail view of one configuration group, which is either a user group or a computer
 * group. For each kind it translates the section header and name label, loads the group from the
 * database by id and converts it to a simple DTO. It binds both the section and its values to that
 * DTO and puts the matching grid into Datagrid. Any other configuration type leaves the header,
 * bindings and grid unset.
 */
using System.Windows.Controls;
using GARDENOR.Configurator.UI.Controls.Dialogs;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.UI.Generics;
using Shared.ViewModel;
using GARDENOR.Shared.DB.DTO;
using Shared.DB.Enums;
using Shared.i18n;

namespace GARDENOR.Configurator.UI.Controls {
  /// <summary>
  /// Interaktionslogik für GTConfigGroupDetailsControl.xaml
  /// </summary>
  public partial class GTConfigGroupDetailsControl : GTUserControl {

    /// <summary>
    /// The group's id and access group type go to the base control before any of the content is
    /// built.
    /// </summary>
    public GTConfigGroupDetailsControl(IGTConfigGroup configGroup) : base(configGroup.Id, configGroup.AccessGroupType) {
      InitializeComponent();

      if (configGroup.ConfigType == GTConfigType.User)
      {
        this.ConfigGroupDetails_Section1.Header = GTLangUtil.GetTranslation("Group_Header_Usergroup");
        this.GroupGroupName.Content = GTLangUtil.GetTranslation("User_Groups_Name");
        GTSimpleGroupDto usergroup = (GTDataBase.GetInstance().GetUserGroup(configGroup.Id)).ToSimpleGroup();

        this.ConfigGroupDetails_Section1_Values.DataContext = usergroup;
        this.ConfigGroupDetails_Section1.DataContext = usergroup;

        this.Datagrid.Content = new GTUserGrid(usergroup);
      }
      else if (configGroup.ConfigType == GTConfigType.Computer)
      {
        this.ConfigGroupDetails_Section1.Header = GTLangUtil.GetTranslation("Group_Header_Computergroup");
        this.GroupGroupName.Content = GTLangUtil.GetTranslation("Computer_Groups_Name");
        GTSimpleGroupDto computergroup = (GTDataBase.GetInstance().GetComputerGroup(configGroup.Id)).ToSimpleGroup();

        this.ConfigGroupDetails_Section1_Values.DataContext = computergroup;
        this.ConfigGroupDetails_Section1.DataContext = computergroup;

        this.Datagrid.Content = new GTComputerGrid(computergroup);
      }
    }
  }
}
