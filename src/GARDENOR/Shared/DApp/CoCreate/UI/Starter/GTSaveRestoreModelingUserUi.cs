/*
 * Backs up a user folder into a zip file that sits next to it, and restores the folder from that
 * zip. The folder path comes from the model's resolved FolderPath, and the zip path adds
 * "_old.zip" to it. A backup zips the folder and then offers to delete the folder. A restore
 * extracts the zip and then offers to delete the zip. Buttons are shown or hidden by checking the
 * disk, and this check is rerun after each dialog answer.
 */
using System.IO;
using System.IO.Compression;
using System.Windows;
using System.Windows.Input;
using MahApps.Metro.Controls.Dialogs;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Util;
using Tooltip = System.Windows.Controls.ToolTip;

namespace GARDENOR.Shared.DApp.CoCreate.UI.Starter
{
    /// <summary>
    /// Interaktionslogik für GTSaveRestoreModelingUserUi.xaml
    /// </summary>
    public partial class GTSaveRestoreModelingUserUi
    {
        private readonly string _userFolder;
        private readonly string _userFolderBak;

        public GTSaveRestoreModelingUserUi(GTModelingUserFolder model)
        {
            InitializeComponent();
            DataContext = model;
            _userFolder = model.ResolveSetting(model.FolderPath);
            // Example: a folder path ending in "user" gives a backup path ending in
            // "user_old.zip", in the same parent directory.
            _userFolderBak = _userFolder + "_old.zip";
            //backup button is only visible when model directory exists.
            //restore button only when backup exists

            SetButtonVisibility();
        }

        /// <summary>
        /// After the dialog answer, the buttons are refreshed whether or not the folder was
        /// deleted, so Backup disappears only if the folder is gone.
        /// </summary>
        private void DoAskDelete()
        {
            GTMessenger.Send(new GTAskUserMessage("Dialog_Delete_Modeling_User_Dir",
                "Dialog_Delete_Modeling_User_Dir_Ask",
                    MessageDialogStyle.AffirmativeAndNegative,
                    ret =>
                    {
                        if (ret == MessageDialogResult.Affirmative)
                            GTFileUtil.DeleteFolder(_userFolder, true);
                        SetButtonVisibility();
                    },
                    GTAskUserMessage.YesNoDialogSettings));
        }

        private void DoAskDeleteBackup()
        {
            GTMessenger.Send(new GTAskUserMessage("Dialog_Delete_Modeling_User_Dir_Bak",
                "Dialog_Delete_Modeling_User_Dir_Bak_Ask",
                    MessageDialogStyle.AffirmativeAndNegative,
                    ret =>
                    {
                        if (ret == MessageDialogResult.Affirmative)
                            GTFileUtil.Delete(_userFolderBak, true);
                        SetButtonVisibility();
                    },
                    GTAskUserMessage.YesNoDialogSettings));
        }

        private void DoBackup(object sender, RoutedEventArgs e)
        {
            // ZipFile.CreateFromDirectory throws if the target archive already exists, so an
            // existing backup is deleted only after the user confirms overwriting it.
            if (File.Exists(_userFolderBak))
            {
                GTMessenger.Send(new GTAskUserMessage("Dialog_Ui_Backup_Exists",
                                                      "Dialog_Overwrite_Ui_Backup",
                                                      MessageDialogStyle.AffirmativeAndNegative,
                                                      ret =>
                {
                    if (ret != MessageDialogResult.Affirmative)
                        return;
                    GTFileUtil.Delete(_userFolderBak, true);
                    ZipFile.CreateFromDirectory(_userFolder, _userFolderBak);
                    DoAskDelete();
                },
                GTAskUserMessage.YesNoDialogSettings));
            }
            else
            {
                ZipFile.CreateFromDirectory(_userFolder, _userFolderBak);
                DoAskDelete();
            }
        }

        private void DoRestore(object sender, RoutedEventArgs e)
        {
            // ZipFile.ExtractToDirectory fails on files that already exist, so an existing folder
            // is deleted after confirmation before the extraction.
            if (GTFileUtil.DirectoryExists(_userFolder))
            {
                GTMessenger.Send(new GTAskUserMessage("Dialog_Modeling_User_Dir_Exsists",
                                                      "Dialog_Modeling_User_Dir_Overwrite_With_Backup",
                                                      MessageDialogStyle.AffirmativeAndNegative,
                                                      ret =>
                {
                    if (ret != MessageDialogResult.Affirmative)
                        return;
                    GTFileUtil.DeleteFolder(_userFolder, true);
                    ZipFile.ExtractToDirectory(_userFolderBak, _userFolder);
                    DoAskDeleteBackup();
                },
                GTAskUserMessage.YesNoDialogSettings));
            }
            else
            {
                ZipFile.ExtractToDirectory(_userFolderBak, _userFolder);
                DoAskDeleteBackup();
            }
            // Refreshes the buttons right away; DoAskDeleteBackup's callback refreshes them again
            // after the user answers.
            SetButtonVisibility();
        }

        private void OpenFolder(object sender, RoutedEventArgs e)
        {
            // Reuses the mouse handler with null arguments, which that handler never reads.
            UIElement_OnMouseDown(null, null);
        }

        /// <summary>
        /// Reads the file system on every call, so the buttons match the disk, not any cached
        /// state: Restore needs the zip and Backup needs the folder.
        /// </summary>
        private void SetButtonVisibility()
        {
            Restore.Visibility = File.Exists(_userFolderBak) ? Visibility.Visible : Visibility.Collapsed;
            RestoreTxt.Visibility = File.Exists(_userFolderBak) ? Visibility.Visible : Visibility.Collapsed;
            Backup.Visibility = Directory.Exists(_userFolder) ? Visibility.Visible : Visibility.Collapsed;
            BackupTxt.Visibility = Directory.Exists(_userFolder) ? Visibility.Visible : Visibility.Collapsed;
        }

        private void UIElement_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The folder path is handed to Process.Start; any exception, for example a missing
                // folder, is caught below.
                System.Diagnostics.Process.Start(_userFolder);
            }
            catch
            {
                // Shows an affirmative-only message that includes the folder path.
                GTMessenger.Send(new GTAskUserMessage("Folder_not_found", "Can_not_find_folder", null, _userFolder, style: MessageDialogStyle.Affirmative));
            }
        }
    }
}
