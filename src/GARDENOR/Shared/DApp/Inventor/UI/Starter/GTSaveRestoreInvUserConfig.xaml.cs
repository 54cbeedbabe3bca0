/*
 * Backs up and restores two user files, the customization file and the app options file, by
 * copying each to a sibling path with ".old" appended and copying it back. The Backup and Restore
 * handlers read the clicked button's Tag to pick a file pair. Confirmations go through GTMessenger
 * as GTAskUserMessage dialogs whose callbacks do the file work. After each copy, a follow-up
 * dialog offers to delete the source, and the callbacks re-run SetButtonVisibility so the buttons
 * follow which files exist.
 */
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GARDENOR.Shared.ViewModel;
using MahApps.Metro.Controls.Dialogs;
using Shared.Messages;
using Shared.Messages.Impl;

namespace GARDENOR.Shared.DApp.Inventor.UI.Starter;

/// <summary>
/// Interaction logic for GTSaveRestoreInvUserConfig.xaml
/// </summary>
public partial class GTSaveRestoreInvUserConfig : UserControl
{
    private readonly GTInventorInfoViewModel _model;
    /// <summary>
    /// The paths are read once from the model in the constructor, so later changes to the model's
    /// path properties do not reach this control.
    /// </summary>
    private readonly string _userConfig;
    private readonly string _userConfigBak;
    private readonly string _userUi;
    private readonly string _userUiBak;

    public GTSaveRestoreInvUserConfig(GTInventorInfoViewModel model)
    {
        InitializeComponent();
        _model = model;
        DataContext = model;

        // Each backup path is the live path plus ".old"; for example, an InvAppOptions of
        // "Options.xml" gives "Options.xml.old".
        _userUi = model.InvCustomization;
        _userUiBak = model.InvCustomization + ".old";
        _userConfig = model.InvAppOptions;
        _userConfigBak = model.InvAppOptions + ".old";

        SetButtonVisibility();
    }

    /// <summary>
    /// Asks whether to delete the file that was just backed up; only an affirmative reply deletes
    /// it, and the visibility refresh runs on any reply.
    /// </summary>
    private void DoAskDelete(string file)
    {
        GTMessenger.Send(new GTAskUserMessage(
            "Dialog_Inv_Delete_User_Ui",
            "Dialog_Inv_Delete_User_Ui_Ask",
            Path.GetFileName(file),
            new[] { file, Path.GetFileName(file) },
            MessageDialogStyle.AffirmativeAndNegative,
            ret =>
            {
                if (ret == MessageDialogResult.Affirmative)
                {
                    File.Delete(file);
                }

                SetButtonVisibility();
            },
            GTAskUserMessage.YesNoDialogSettings
        ));
    }

    /// <summary>
    /// The dialog is given the live file's name, but an affirmative reply deletes fileBak, and the
    /// visibility refresh runs on any reply.
    /// </summary>
    private void DoAskDeleteBackup(string file, string fileBak)
    {
        GTMessenger.Send(new GTAskUserMessage(
                "Dialog_Inv_Delete_User_Ui_Bak",
                "Dialog_Delete_User_Ui_Bak_Ask", Path.GetFileName(file), file,
                MessageDialogStyle.AffirmativeAndNegative,
                ret =>
                {
                    if (ret == MessageDialogResult.Affirmative)
                    {
                        File.Delete(fileBak);
                    }

                    SetButtonVisibility();
                },
                GTAskUserMessage.YesNoDialogSettings
            ));
    }

    private void DoBackup(object sender, RoutedEventArgs e)
    {
        var source = ((Button)sender).Tag.ToString();
        // Any Tag other than "AppOptions" selects the customization file pair.
        var userFile = source == "AppOptions" ? _userConfig : _userUi;
        var userFileBak = source == "AppOptions" ? _userConfigBak : _userUiBak;
        // An existing backup is overwritten only after the user agrees; a refusal leaves both
        // files untouched and skips the delete offer.
        if (File.Exists(userFileBak))
        {
            GTMessenger.Send(new GTAskUserMessage(
                "Dialog_Ui_Backup_Exists",
                "Dialog_Overwrite_Ui_Backup",
                MessageDialogStyle.AffirmativeAndNegative,
                ret =>
                {
                    if (ret != MessageDialogResult.Affirmative) return;
                    File.Copy(userFile, userFileBak, true);
                    DoAskDelete(userFile);
                },
                GTAskUserMessage.YesNoDialogSettings
            ));
        }
        else
        {
            // With no backup present, the copy runs without asking, and the same delete offer
            // follows.
            File.Copy(userFile, userFileBak, true);
            DoAskDelete(userFile);
        }
    }

    private void DoRestore(object sender, RoutedEventArgs e)
    {
        var source = ((Button)sender).Tag.ToString();
        var userFile = source == "AppOptions" ? _userConfig : _userUi;
        var userFileBak = source == "AppOptions" ? _userConfigBak : _userUiBak;

        var name = Path.GetFileName(userFile);
        // A live file is only replaced after the user confirms; with no live file the backup is
        // copied straight back. The offer to delete the backup follows the copy.
        if (File.Exists(userFile))
        {
            GTMessenger.Send(new GTAskUserMessage(
                "Dialog_Inv_User_Ui_Exsists",
                "Dialog_Inv_User_Ui_Overwrite_With_Backup",
                name, name,
                MessageDialogStyle.AffirmativeAndNegative,
                ret =>
                {
                    if (ret != MessageDialogResult.Affirmative) return;
                    File.Copy(userFileBak, userFile, true);
                    DoAskDeleteBackup(userFile, userFileBak);
                    // The refresh runs here and again in the delete-offer callback once the user
                    // answers.
                    SetButtonVisibility();
                },
                GTAskUserMessage.YesNoDialogSettings
            ));
            return;
        }
        File.Copy(userFileBak, userFile, true);

        DoAskDeleteBackup(userFile, userFileBak);
        SetButtonVisibility();
    }

    /// <summary>
    /// Reuses the mouse-down handler, passing nulls because that handler ignores its arguments.
    /// </summary>
    private void OpenAppOptionsFolder(object sender, RoutedEventArgs e)
    {
        UIElement_OnMouseDown_AppOptions(null, null);
    }

    private void OpenFolder(object sender, RoutedEventArgs e)
    {
        UIElement_OnMouseDown(null, null);
    }

    /// <summary>
    /// Each Restore button and its text show only while the matching backup exists, and each Backup
    /// button and its text only while the live file exists; after a backup whose original was
    /// deleted, only Restore shows for that pair.
    /// </summary>
    private void SetButtonVisibility()
    {
        RestoreCustom.Visibility = File.Exists(_userUiBak) ? Visibility.Visible : Visibility.Collapsed;
        RestoreCustomTxt.Visibility = File.Exists(_userUiBak) ? Visibility.Visible : Visibility.Collapsed;
        BackupCustom.Visibility = File.Exists(_userUi) ? Visibility.Visible : Visibility.Collapsed;
        BackupCustomTxt.Visibility = File.Exists(_userUi) ? Visibility.Visible : Visibility.Collapsed;

        Restore.Visibility = File.Exists(_userConfigBak) ? Visibility.Visible : Visibility.Collapsed;
        RestoreTxt.Visibility = File.Exists(_userConfigBak) ? Visibility.Visible : Visibility.Collapsed;
        Backup.Visibility = File.Exists(_userConfig) ? Visibility.Visible : Visibility.Collapsed;
        BackupTxt.Visibility = File.Exists(_userConfig) ? Visibility.Visible : Visibility.Collapsed;
    }

    private void UIElement_OnMouseDown(object? sender, MouseButtonEventArgs? e)
    {
        try
        {
            // Any exception from starting the folder path is caught and shown as an
            // affirmative-only dialog naming the path, with no callback.
            Process.Start(_model.InvCustomDestination);
        }
        catch
        {
            GTMessenger.Send(new GTAskUserMessage(
                "Folder_not_found",
                "Can_not_find_folder",
                null,
                _model.InvCustomDestination,
                MessageDialogStyle.Affirmative,
                null,
                null
            ));
        }
    }

    private void UIElement_OnMouseDown_AppOptions(object? sender, MouseButtonEventArgs? e)
    {
        try
        {
            Process.Start(_model.InvAppOptionsDestination);
        }
        catch
        {
            GTMessenger.Send(new GTAskUserMessage(
                "Folder_not_found",
                "Can_not_find_folder",
                null,
                _model.InvAppOptionsDestination,
                MessageDialogStyle.Affirmative,
                null,
                null
            ));
        }
    }
}
