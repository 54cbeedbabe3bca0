/*
 * Code-behind for a control that shows the members of one auth group and lets them be edited.
 * Fetch passes the group id to the GTAuthGroupEntryViewModel data context and picks the header
 * text from the auth provider. The constructor's editable flag shows or hides the edit columns and
 * enables or disables both lists. Edits are written back as they happen: group rows go through the
 * view model's SaveGroup after a licence check, and user text fields go through the database's
 * shadow-user updates. _isInit keeps the shadow-user save off while a fetch runs, and _askUser
 * lets only one licence prompt open at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using GARDENOR.Auth;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.ViewModel;
using MahApps.Metro.Controls.Dialogs;
using MahApps.Metro.IconPacks;
using Microsoft.Win32;
using NLog;
using Shared.DB.Enums;
using Shared.Extensions;
using Shared.i18n;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Util;
using CommunityToolkit.Mvvm.Messaging;

namespace GARDENOR.Configurator.UI.Controls
{
  /// <summary>
  ///   Interaktionslogik für GTAuthMemberControl.xaml
  /// </summary>
  public partial class GTAuthMemberControl
  {
    private static readonly NLog.Logger Logger=NLog.LogManager.GetCurrentClassLogger();
    /// <summary>
    /// Set while a licence prompt is open, and cleared in the prompt's callback whatever the
    /// answer.
    /// </summary>
    private bool _askUser;
    private long _groupId;
    /// <summary>
    /// False while Fetch runs, so text changes raised by rebinding are not saved as user edits.
    /// </summary>
    private bool _isInit;

    public GTAuthMemberControl (long groupId, bool editable)
    {
      InitializeComponent();
      Fetch(groupId);

      UserPic.Visibility=editable ? Visibility.Visible : Visibility.Collapsed;
      ElrotraAliasLong.Visibility=editable ? Visibility.Visible : Visibility.Collapsed;
      ElrotraAliasShort.Visibility=editable ? Visibility.Visible : Visibility.Collapsed;
      Email.Visibility=editable ? Visibility.Visible : Visibility.Collapsed;
      GroupName.Visibility=editable ? Visibility.Visible : Visibility.Collapsed;
      DeleteColum.Visibility=editable ? Visibility.Visible : Visibility.Collapsed;
      UserList.IsEnabled=editable;
      QueryList.IsEnabled=editable;

      _isInit=true;
    }

    public void Fetch (long groupId)
    {
      // Cleared before the view model fetches again, since refilling the lists fires TextChanged
      // on the bound boxes.
      _isInit=false;
      _groupId=groupId;
      this.LDAP.Header=GTGlobals.AuthProviderHandler is GTCustomAuthProvider ? GTLangUtil.GetTranslation("AuthGroups_Header") : GTLangUtil.GetTranslation("Ldap_Header");
      (this.DataContext as GTAuthGroupEntryViewModel)?.Fetch(groupId);
      _isInit=true;
    }

    private void CancelEdit (object sender, RoutedEventArgs e)
    {
      var dg=(DataGrid)sender;
      // Commits the whole row's pending edit and leaves edit mode, so its values reach the bound
      // objects.
      dg.CommitEdit(DataGridEditingUnit.Row, true);
    }

    private void Delete (object sender, RoutedEventArgs e)
    {
      if(!(DataContext is GTAuthGroupEntryViewModel ctx)) return;
      switch (sender)
      {
        // A button whose Tag holds an id other than "0" removes that id through OnRemove, and a
        // Tag that is not a number makes long.Parse throw. Any other sender removes the row's
        // GTAuthGroupViewModel, and the group is fetched again so the list shows the change.
        case Button button when button.Tag != null && button.Tag.ToString()!="0":
          ctx.OnRemove(long.Parse(button.Tag.ToString()));
          break;
        default:
          ctx.Remove((sender as Button)?.DataContext as GTAuthGroupViewModel);
          ctx.Fetch(_groupId);
          break;
      }
    }

    private static bool FieldContains (string fieldText, string filter)
    {
      // This is a case-insensitive substring test in which a null field never matches, e.g.
      // "Meier" matches the filter "eie".
      return fieldText?.ToUpper().Contains(filter.ToUpper()) ?? false;
    }

    private void FilterView (object sender, TextChangedEventArgs e)
    {
      if(!(UserList?.ItemsSource is IEnumerable source)) return;
      var view=CollectionViewSource.GetDefaultView(source);
      switch (FilterBox.Text.Length)
      {
        // With fewer than three typed characters the filter is cleared, so one or two letters
        // don't narrow the list.
        case< 3:
          view.Filter=null;
          break;
        default:
          var filter=FilterBox.Text;
          view.Filter=filter==string.Empty ? null : o => {
            // Items that are not GTSimpleGroupEntryDto are hidden, and an item stays if any of its
            // five text fields contains the filter.
            if(!(o is GTSimpleGroupEntryDto dto)) return false;
            return FieldContains(dto.Name, filter) || FieldContains(dto.Email, filter) || FieldContains(dto.Alias, filter) || FieldContains(dto.AliasLong, filter) || FieldContains(dto.AliasShort, filter);
          };
          break;
      }
    }

    private void SaveGroup (object sender, RoutedEventArgs e)
    {
      // Values the bindings set while a row is built are no edits.
      if(!(sender is Control { IsLoaded: true } ctrl)) return;
      if(!(ctrl.DataContext is GTAuthGroupViewModel ctx)) return;
      // A row without a group name is not saved.
      if(ctx.Dto==null||ctx.Dto.GroupName.IsEmpty()) return;
      if(!GTGlobals.GardeNorStati.Contains(GTGardenorStatus.AdvancedExt))
      {
        // If a prompt is already open, this edit is dropped rather than asking again.
        if(_askUser) return;
        _askUser=true;
        var key=GTGlobals.AuthProviderHandler is GTCustomAuthProvider ? "Global_Lic_Warning_AuthUserGroups" : "Global_Lic_Warning_Ldap";
        // Without the AdvancedExt status the user is asked first, and the group is saved only on
        // an affirmative answer.
        GTGlobals.CheckAdvancedExtensions("Global_Lic_Warning", key, ret => {
          if(ret==MessageDialogResult.Affirmative) ctx.SaveGroup();
          _askUser=false;
        });
        return;
      }

      ctx.SaveGroup();
    }

    private void SaveShadowUser (object sender, TextChangedEventArgs e)
    {
      if(!_isInit) return;
      if(!(sender is TextBox textBox)) return;
      // Only the user's own edit saves: a box being built has no focus.
      if(!textBox.IsFocused) return;
      if(!(textBox.DataContext is GTSimpleGroupEntryDto up)) return;
      // The update call follows the auth provider, as the header text in Fetch does.
      if(GTGlobals.AuthProviderHandler is GTCustomAuthProvider) GTDataBase.GetInstance().UpdateShadowCustomUser(up);
      else GTDataBase.GetInstance().UpdateShadowUser(up);
    }

    private void UploadImage (object sender, MouseButtonEventArgs e)
    {
      if(!(sender is Control ctrl)) return;
      var image=ctrl.Tag as string;
      var destFileName=string.Empty;
      try
      {
        if(!(ctrl.DataContext is GTSimpleGroupEntryDto up)) return;
        Directory.CreateDirectory(up.ServerUserDir);

        var dlg=new OpenFileDialog {
          InitialDirectory=up.ServerUserDir,
          Filter="Image files (*.jpg, *.png, *.svg) | *.jpg; *.png; *.svg"
        };
        var result=dlg.ShowDialog();
        if(!result.GetValueOrDefault()) return;
        var chosenFile=dlg.FileName;

        // If the chosen file is already in the user's directory, nothing is copied; both paths are
        // compared in full form, ignoring case.
        var fromPath=Path.GetFullPath(GTPathUtil.GetParentDirectory(chosenFile));
        var destPath=Path.GetFullPath(up.ServerUserDir);
        if(string.Equals(fromPath, destPath, StringComparison.OrdinalIgnoreCase)) return;

        // The target name is the control's Tag plus the chosen file's extension, e.g. Tag "photo"
        // and the file "me.png" give "photo.png" in ServerUserDir.
        destFileName=Path.Combine(up.ServerUserDir, $"{image}{Path.GetExtension(chosenFile)}");
        // An existing file is replaced only if the user agrees in the overwrite dialog; otherwise
        // the copy runs at once.
        if(File.Exists(destFileName))
          GTMessenger.Send(new GTAskUserMessage("Dialog_File_Already_Exists", "Dialog_File_Already_Exists_Overwrite",
            MessageDialogStyle.AffirmativeAndNegative, ret => {
              if(ret!=MessageDialogResult.Affirmative) return;
              File.Copy(chosenFile, destFileName, true);
              chosenFile=destFileName;
            }, GTAskUserMessage.YesNoDialogSettings));
        else
          File.Copy(chosenFile, destFileName, true);
      }
      catch(Exception ex)
      {
        // destFileName is still empty if the failure came before the target name was built.
        Logger.Error("Can not upload user image {0}", destFileName);
        Logger.Debug(ex);
      }
    }
  }
}
