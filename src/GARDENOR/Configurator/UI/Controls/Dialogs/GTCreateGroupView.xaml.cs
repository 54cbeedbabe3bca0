/*
 * Creates a new unit, user group or computer group from a flyout form, depending on the
 * GTAccessGroupType given at construction. The constructor picks the header, shows the tag, access
 * group and unit type fields only for units, and fills the access group and unit type lists from
 * GTDataBase. Create builds user and computer groups directly and sends a
 * GTConfigGroupChangedMessage. For units it passes CheckAdvExt to
 * GTGlobals.CheckAdvancedExtensions, and the unit is created and announced only from that
 * callback. The tag box follows the name box until the user types into it.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.ViewModel.Group;
using GARDENOR.ViewModel;
using MahApps.Metro.Controls.Dialogs;
using NLog;
using Shared.DB.Enums;
using Shared.DB.Model;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using Shared.i18n;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;
using Shared.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GARDENOR.Configurator.UI.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for GTCreateGroupView.xaml
    /// </summary>
    public partial class GTCreateGroupView : UserControl
    {
        /// <summary>
        /// Kind of group this view creates; fixed for the view's lifetime.
        /// </summary>
        private readonly GTAccessGroupType _type;

        /// <summary>
        /// Set on the first key released in the tag box; after that, changes to the name no longer
        /// overwrite the tag.
        /// </summary>
        private bool _tagWasChanged;

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public GTCreateGroupView(GTAccessGroupType type) {
            _type = type;
            InitializeComponent();
            switch (type) {
                case GTAccessGroupType.Unit:
                    Header.Text = "Popup_Create_Unit".GetTranslation();
                    break;
                case GTAccessGroupType.Usergroup:
                    Header.Text = "Popup_Create_UserGroup".GetTranslation();
                    break;
                case GTAccessGroupType.Computergroup:
                    Header.Text = "Popup_Create_ComputerGroup".GetTranslation();
                    break;
                // Any other type sends the close message and returns before the fields and lists
                // are set up.
                default:Close(null,null);
                    return;
            }

            TagGroup.Visibility = _type == GTAccessGroupType.Unit ? Visibility.Visible : Visibility.Collapsed;
            AccessGroup.Visibility = _type == GTAccessGroupType.Unit ? Visibility.Visible : Visibility.Collapsed;
            UnitTypePanel.Visibility = _type == GTAccessGroupType.Unit ? Visibility.Visible : Visibility.Collapsed;
            // The first entry, with IntId -1, is a placeholder placed ahead of the real access
            // groups.
            var accessGroupList = new ObservableCollection<GTTblAccessGroupDto> {
                    new GTTblAccessGroupDto {
                            IntId = -1
                                                }
                                                 };
            foreach (var accessGroup in GTDataBase.GetInstance().GetAllAuthorizationGroupViewModel()) {
                accessGroupList.Add(accessGroup);
            }
            AccessGroupBox.ItemsSource = accessGroupList;
            // With at least one real group, the list is ordered by IntId and the second item is
            // chosen; for IntIds -1, 5 and 2 the order is -1, 2, 5, so group 2 is selected.
            if (accessGroupList.Count > 1)
                AccessGroupBox.SelectedItem = accessGroupList.OrderBy(x => x.IntId).Skip(1).First();
           
            var unitGroupList = new ObservableCollection<string>();
            // Any failure while reading unit types is swallowed, so the box keeps whatever types
            // were added before it, possibly none.
            try
            {
                var types = GTDataBase.GetInstance().GetAllUnitTypes();
                foreach (var innerUnitGroup in types.Where(x => !x.IsEmpty()))
                {
                    unitGroupList.Add(innerUnitGroup);
                }
            }
            catch
            {
                // ignored
            }

            UnitTypeBox.ItemsSource = unitGroupList;
        }

        /// <summary>
        /// Callback for the licence check; any result other than Affirmative creates nothing.
        /// </summary>
        private void CheckAdvExt(MessageDialogResult ret) {
            if (ret != MessageDialogResult.Affirmative) {
                return;
            }

            // An empty tag falls back to the name, so name "Hall" with no tag gives the tag
            // "Hall".
            var tag = TagTxt.Text.IsEmpty() ? NameTxT.Text : TagTxt.Text;
            var newUnit = GTDataBase.GetInstance().CreateUnit(NameTxT.Text, CommentTxT.Text,UnitTypeBox.Text,tag);
            // A unit with no system environment id gets -1, and it counts as locked only when
            // BlnLocked is Yes.
            var cg = new GTConfigGroup(newUnit.IntId, newUnit.TxtUnitName, newUnit.UnitTyp, newUnit.IntSysEnvId ?? -1, GTConfigType.Unit, newUnit.BlnLocked == GTYesNo.Yes, tag);
            
            GTDataBase.GetInstance().AddUnitToRoot(cg);
            // SelectionBoxItem is cast with as, so an item that is not a GTTblAccessGroupDto is
            // passed on as null.
            GTDataBase.GetInstance().SaveAccessGroupForGroup(
                    newUnit.IntId, AccessGroupBox.SelectionBoxItem as GTTblAccessGroupDto, GTAccessGroupType.Unit);
            GTMessenger.Send(new GTConfigGroupChangedMessage(cg,GTAccessGroupType.Unit));
        }

        private void Close(object sender, RoutedEventArgs e) => GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top));

        /// <summary>
        /// The flyout is hidden before creation starts, so a failure is written to the debug log
        /// and shown in a message box.
        /// </summary>
        private void Create(object sender, RoutedEventArgs e) {
            GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top));
            GTConfigGroup group = null;
            try
            {
                GTAccessGroupType type;
                // User and computer groups are created first, then their view models are refreshed
                // before the change message is sent.
                if (_type == GTAccessGroupType.Usergroup) {
                    var ug = ((IGTDataBaseCreate)GTDataBase.GetInstance()).CreateUserGroup(NameTxT.Text, CommentTxT.Text);
                    group = new GTConfigGroup(ug.IntUserGroupId, ug.TxtUserGroupName, string.Empty,
                        ug.IntSystemEnvId ?? -1, GTConfigType.User, ug.BlnLocked == GTYesNo.Yes, null);
                    Ioc.Default.GetService<GTConfigUserGroupViewModel>()?.Fetch();
                    type = GTAccessGroupType.Usergroup;
                }
                else if (_type == GTAccessGroupType.Computergroup) {
                    var cg = ((IGTDataBaseCreate)GTDataBase.GetInstance()).CreateComputerGroup(NameTxT.Text, CommentTxT.Text);
                    group = new GTConfigGroup(cg.IntComputerGroupId, cg.TxtComputerGroupName, string.Empty,
                        cg.IntSystemEnvId ?? -1, GTConfigType.Computer, cg.BlnLocked == GTYesNo.Yes, null);
                    Ioc.Default.GetService<GTConfigComputerGroupViewModel>()?.Fetch();
                    type = GTAccessGroupType.Computergroup;
                }
                else {
                    // For units, group stays null here, so the method returns at the null check
                    // and the change message comes from CheckAdvExt instead.
                    GTGlobals.CheckAdvancedExtensions("Global_Lic_Warning", "Global_Lic_Warning_Unit",
                        CheckAdvExt);
                    type = GTAccessGroupType.Unit;
                }

                if (group == null)
                    return;

                GTMessenger.Send(new GTConfigGroupChangedMessage(group, type));
            }
            catch (Exception ex)
            {
                // Failures while creating user or computer groups are logged at debug level and
                // shown in a message box, and no change message is sent.
                Logger.Debug(ex);
                MessageBox.Show(ex.Message);
            }
        }

        private void NameTxT_OnTextChanged(object sender, TextChangedEventArgs e) {
            if (_tagWasChanged) {
                return;
            }

            // The tag is the trimmed name with lowercase umlauts and ß spelled out and spaces
            // turned into underscores, then passed through RemoveSpecialCharactersWithReplace with
            // '_' and lowercased; "Große Halle" becomes "Grosse_Halle" before those last two
            // steps. Uppercase umlauts are not spelled out.
            TagTxt.Text = NameTxT.Text.Trim()
                                 .Replace("ä", "ae")
                                 .Replace("ö", "oe")
                                 .Replace("ü", "ue")
                                 .Replace("ß", "ss")
                                 .Replace(' ', '_')
                                 .RemoveSpecialCharactersWithReplace('_')
                                 .ToLower();
        }

        private void TagTxt_OnKeyUp(object sender, KeyEventArgs e) {
            // Any released key counts, even one that changes nothing. Text set by
            // NameTxT_OnTextChanged raises no key event, so it never sets the flag.
            _tagWasChanged = true;
        }
    }
}
