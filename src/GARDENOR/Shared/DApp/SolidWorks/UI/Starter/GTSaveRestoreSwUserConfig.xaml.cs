/*
 * Backs up, restores, deletes and resets the per-user SolidWorks settings stored under a registry
 * key, from a control bound to the SolidWorks info view model. The constructor works out the live
 * key name and its backup name once, and every action reads the registry again to decide what to
 * do. Backup copies the live key to the backup key and restore copies it back. Each then offers to
 * delete the source through a yes/no prompt, and the prompt's answer callback does the work. Copy
 * and delete failures are caught and shown as error dialogs, and SetButtonVisibility re-reads both
 * keys so only the actions that apply are shown.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using GARDENOR.Core.DApp.SolidWorks;
using App_SolidWorks.DApp.SolidWorks.Enums;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Win32;
using Shared.Enums;
using Shared.Extensions;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Util;

namespace GARDENOR.Shared.DApp.SolidWorks.UI.Starter
{
    /// <summary>
    /// Interaction logic for GTSaveRestoreSwUserConfig.xaml
    /// </summary>
    public partial class GTSaveRestoreSwUserConfig
    {
        /// <summary>
        /// Parent key passed to the copy and delete helpers; the registry reads build the same
        /// SOFTWARE\SolidWorks\&lt;name&gt; path inline, so the two must be changed together.
        /// </summary>
        private const string ParentRegKey = @"SOFTWARE\SolidWorks";
        private readonly GTSolidWorksInfoViewModel _model;
        private readonly string _userConfigKey;
        private readonly string _userConfigKeyBak;
        public GTSaveRestoreSwUserConfig(GTSolidWorksInfoViewModel model)
        {
            InitializeComponent();
            _model = model;
            DataContext = model;
            // The registry key name is the version's display name where it names a release, else
            // "SOLIDWORKS " plus the project's release; the backup lives next to it with " Old"
            // appended.
            var ver = model.Version.GetDisplayNameAttribute();
            if (model.Version is GTSolidWorksVersion.Global or GTSolidWorksVersion.Path or GTSolidWorksVersion.UserSelectable)
            {
                // Prj is a weak reference; if the project is no longer alive, the version's
                // display name stays as the key name.
                _model.Prj.TryGetTarget(out GTSolidWorksProject prj);
                if(prj is not null) ver = "SOLIDWORKS "+prj.App.GetRelease();
            }
            _userConfigKey = ver;
            // For example, a release of 2023 gives the key SOLIDWORKS 2023 and the backup key
            // SOLIDWORKS 2023 Old.
            _userConfigKeyBak = _userConfigKey + " Old";
            // Sets the first button state from whichever keys exist when the control is built.
            SetButtonVisibility();
        }

        /// <summary>
        /// Copies key configToCopy to newName under ParentRegKey. Any exception is swallowed and
        /// shown as an error dialog using errorMessage as its text key, so callers carry on either
        /// way.
        /// </summary>
        private void CopyConfig(string configToCopy, string newName, string errorMessage)
        {
            try
            {
                GTRegistryReaderUtil.CopyRegKey(ParentRegKey, configToCopy, newName);
            }
            catch
            {
                GTMessenger.Send(new GTAskUserMessage("Global_Error",errorMessage , MahApps.Metro.Controls.Dialogs.MessageDialogStyle.Affirmative, GTAskUserMessage.OkCancelDialogSettings));
            }
        }

        /// <summary>
        /// Deletes the named key under ParentRegKey. A failure is reported through a dialog and
        /// never rethrown.
        /// </summary>
        private void DeleteConfig(string configToDelete, string errorMessage)
        {
            try
            {
                GTRegistryReaderUtil.DeleteUserKey(ParentRegKey, configToDelete);
            }
            catch
            {
                GTMessenger.Send(new GTAskUserMessage("Global_Error",errorMessage , MahApps.Metro.Controls.Dialogs.MessageDialogStyle.Affirmative, GTAskUserMessage.OkCancelDialogSettings));
            }
        }

        /// <summary>
        /// The callback deletes only on a Yes answer but refreshes the buttons on any answer,
        /// because the copy before it may already have changed which keys exist.
        /// </summary>
        private void DoAskDelete()
        {
            GTMessenger.Send(new GTAskUserMessage("Dialog_Sw_Delete_User_Config", "Dialog_Sw_Delete_User_Config_Ask", MessageDialogStyle.AffirmativeAndNegative,
                ret=>
                {
                    if (ret == MessageDialogResult.Affirmative) DeleteConfig(_userConfigKey,"Dialog_Sw_Error_Config_Delete");
                    SetButtonVisibility();
                }, GTAskUserMessage.YesNoDialogSettings));
        }

        /// <summary>
        /// Same flow as DoAskDelete, but it removes the backup key after a restore.
        /// </summary>
        private void DoAskDeleteBackup()
        {
            GTMessenger.Send(new GTAskUserMessage("Dialog_Sw_Delete_User_Config_Bak", "Dialog_Sw_Delete_User_Config_Bak_Ask", MessageDialogStyle.AffirmativeAndNegative,
                ret=>
                {
                    if (ret == MessageDialogResult.Affirmative) DeleteConfig(_userConfigKeyBak,"Dialog_Sw_Error_Config_Backup_Delete");
                    SetButtonVisibility();
                }, GTAskUserMessage.YesNoDialogSettings));
        }

        /// <summary>
        /// When a backup already exists, the user must first agree to overwrite it, and a No ends
        /// the backup with nothing copied. Without a backup, the copy runs at once. Either way the
        /// delete prompt follows, even when CopyConfig has reported a failure.
        /// </summary>
        private void DoBackup(object sender, RoutedEventArgs e)
        {
            var reg = GTRegistryReaderUtil.ReadCurrentUser($@"SOFTWARE\SolidWorks\{_userConfigKeyBak}");
            if (reg is not null)
            {
                GTMessenger.Send(new GTAskUserMessage("Dialog_Sw_Config_Backup_Exists",
                    "Dialog_Sw_Overwrite_Config_Backup", MessageDialogStyle.AffirmativeAndNegative, ret =>
                    {
                        if(ret!= MessageDialogResult.Affirmative)return;
                        CopyConfig(_userConfigKey,_userConfigKeyBak,"Dialog_Sw_Error_Config_Backup");
                        DoAskDelete();
                    }, GTAskUserMessage.YesNoDialogSettings));
                return;
            }
            CopyConfig(_userConfigKey,_userConfigKeyBak,"Dialog_Sw_Error_Config_Backup");
            DoAskDelete();
        }

        /// <summary>
        /// The overwrite prompt returns at once, so the delete-backup prompt and the button refresh
        /// run only after the user has answered it.
        /// </summary>
        private void DoRestore(object sender, RoutedEventArgs e)
        {
            // Restoring over an existing live config needs the user's consent; when the live key
            // is absent, the backup is copied into it at once.
            var reg = GTRegistryReaderUtil.ReadCurrentUser($@"SOFTWARE\SolidWorks\{_userConfigKey}");
            if (reg is not null)
            {
                GTMessenger.Send(new GTAskUserMessage("Dialog_Sw_User_Config_Exsists",
                    "Dialog_Sw_User_Config_Overwrite_With_Backup", MessageDialogStyle.AffirmativeAndNegative, ret =>
                    {
                        if (ret != MessageDialogResult.Affirmative) return;
                        CopyConfig(_userConfigKeyBak, _userConfigKey, "Dialog_Sw_Error_Config_Restore");
                        DoAskDeleteBackup();
                        SetButtonVisibility();
                    }, GTAskUserMessage.YesNoDialogSettings));
                return;
            }
            else
            {
                CopyConfig(_userConfigKeyBak, _userConfigKey, "Dialog_Sw_Error_Config_Restore");
            }
            
            // Reached only when no live key existed, so the copy above has already run.
            DoAskDeleteBackup();
            SetButtonVisibility();
        }

        /// <summary>
        /// A live project is needed because the default config is loaded through its App.
        /// </summary>
        private void DoSetToDefault(object sender, RoutedEventArgs e)
        {
            _model.Prj.TryGetTarget(out GTSolidWorksProject prj);
            if(prj is null) return;

            // The existing user key is removed before defaults load; a failed delete is only
            // reported, and loading still goes ahead.
            var reg = GTRegistryReaderUtil.ReadCurrentUser($@"SOFTWARE\SolidWorks\{_userConfigKey}");
            if (reg is not null)
                DeleteConfig(_userConfigKey,"Dialog_Sw_Error_Config_Delete");

            // The boolean returned by LoadDefaultConfig picks between the success notice and the
            // error dialog.
            GTMessenger.Send(prj.App.LoadDefaultConfig(prj, prj.App) ? 
                new GTAskUserMessage("Dialog_Sw_Default_Config_Title","Dialog_Sw_Default_Config_Message", MessageDialogStyle.Affirmative, GTAskUserMessage.OkCancelDialogSettings):
                new GTAskUserMessage("Global_Error", "Dialog_Sw_Error_Default_Config", MessageDialogStyle.Affirmative, GTAskUserMessage.OkCancelDialogSettings));
            SetButtonVisibility();
        }

        /// <summary>
        /// Reuses the mouse-down handler, which ignores its arguments, so nulls are passed.
        /// </summary>
        private void OpenFolder(object sender, RoutedEventArgs e)
        {
            UIElement_OnMouseDown(null, null);
        }

        /// <summary>
        /// Backup and restore controls follow whether each key exists now, with a hint shown in
        /// place of a missing one. The default panel and its text appear only when DefaultConfig is
        /// not empty.
        /// </summary>
        private void SetButtonVisibility()
        {
            var reg = GTRegistryReaderUtil.ReadCurrentUser($@"SOFTWARE\SolidWorks\{_userConfigKey}");
            var regBak = GTRegistryReaderUtil.ReadCurrentUser($@"SOFTWARE\SolidWorks\{_userConfigKeyBak}");
            Restore.Visibility = regBak is not null ? Visibility.Visible : Visibility.Collapsed;
            RestoreTxt.Visibility = regBak is not null ? Visibility.Visible : Visibility.Collapsed;
            NoBackup.Visibility = regBak is not null ? Visibility.Collapsed : Visibility.Visible;

            Backup.Visibility = reg is not null ? Visibility.Visible : Visibility.Collapsed;
            BackupTxt.Visibility = reg is not null ? Visibility.Visible : Visibility.Collapsed;
            NoUserConfig.Visibility = reg is not null ? Visibility.Collapsed : Visibility.Visible;

            NoDefault.Visibility = _model.DefaultConfig.IsEmpty() ? Visibility.Visible : Visibility.Collapsed;
            DefaultPanel.Visibility = _model.DefaultConfig.IsEmpty() ? Visibility.Collapsed : Visibility.Visible;

            SetToDefaultTxt.Visibility = _model.DefaultConfig.IsEmpty() ? Visibility.Collapsed : Visibility.Visible;

        }

        /// <summary>
        /// Opens DefaultConfigDestination through Process.Start; if that throws, the path is shown
        /// in a folder-not-found dialog.
        /// </summary>
        private void UIElement_OnMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                Process.Start(_model.DefaultConfigDestination);
            }
            catch
            {
                GTMessenger.Send(new GTAskUserMessage("Folder_not_found", "Can_not_find_folder", null, _model.DefaultConfigDestination, MessageDialogStyle.Affirmative));
            }
        }
    }
}
