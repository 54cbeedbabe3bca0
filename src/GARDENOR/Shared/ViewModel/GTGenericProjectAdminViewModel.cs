/*
 * Gives project-admin view models shared file and folder pickers, which return null when the user
 * cancels. OpenFileDialogForImg picks an image and works out the image folder, using sync server
 * 1's path under some conditions. It creates that folder if it is missing and copies the image
 * into it unless the image is already there. It returns a name relative to that folder, or an
 * empty string on cancel or when the folder cannot be created.
 */
namespace GARDENOR.Shared.ViewModel;

using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using MahApps.Metro.Controls.Dialogs;
using PostSharp.Patterns.Model;
using Shared.DB;
using global::Shared.AppStatus;
using global::Shared.Enums.ELROTRA;
using global::Shared.Messages;
using global::Shared.Messages.Impl;
using global::Shared.Util;
using global::Shared.ViewModel;
using static Microsoft.WindowsAPICodePack.Dialogs.CommonFileDialogResult;
using static global::Shared.Messages.GTAskUserMessage;

[NotifyPropertyChanged]
[SuppressMessage ("ReSharper", "UnusedMember.Local")]
[SuppressMessage ("ReSharper", "InconsistentNaming")]
public abstract class GTGenericProjectAdminViewModel : GTBindableBase {
	protected ICommand TxTBoxButtonCmdWithParameter = null!;
	protected static string? OpenFileDialog (string? rootDir) {
		var dialog = new Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog {
			InitialDirectory = rootDir,
			IsFolderPicker = false,
			Multiselect = false
		};
		return dialog.ShowDialog () == Ok ? dialog.FileName : null;
	}

	protected static string OpenFileDialogForImg () {
		const string filter = "Image files (*.jpg, *.png, *.svg) | *.jpg; *.png; *.svg";
		var syncServer = GTDataBase.GetInstance ().GetSyncServer (1);
		var initDir = GTAppUtil.GetProjectsImageFolder ();
		// Sync server 1's folder is used only when it has a path, is active, and at least one of
		// the Local or Network states is missing.
		if (syncServer is {TxtPath: { }} && syncServer.Active == GTYesNo.Yes && (GTGlobals.AppStatus.Contains (GTAppStates.Local) == false ||
			GTGlobals.AppStatus.Contains (GTAppStates.Network) == false)) {
			initDir = GTAppUtil.GetProjectsImageFolder (syncServer.TxtPath, true);
		}
		// If the folder cannot be created, the user is told and an empty string is returned, just
		// as when the dialog is cancelled.
		if (false == GTFileUtil.DirectoryExists (initDir)) {
			try {
				Directory.CreateDirectory (initDir!);
			} catch {
				_ = MessageBox.Show ("Can not create folder " + initDir +
					". Please check permissions.");
				return string.Empty;
			}
		}
		var dialog = new OpenFileDialog {InitialDirectory = initDir, Filter = filter};
		if (dialog.ShowDialog () != true) { return string.Empty; }
		var chosenFile = dialog.FileName;
		var selectedDir = Path.GetFullPath (GTPathUtil.GetParentDirectory (chosenFile)!);
		var projectsDir = Path.GetFullPath (initDir!);
		// A file already in the image folder is not copied, and the part after the folder and its
		// separator is returned: for example, folder C:\img and file C:\img\a.png give a.png.
		if (string.Equals (selectedDir, projectsDir, StringComparison.OrdinalIgnoreCase)) {
			return chosenFile.Substring (initDir!.Length + 1);
		}
		var destFileName = Path.Combine (initDir, Path.GetFileName (chosenFile));
		if (File.Exists (destFileName)) {
			// An existing file is overwritten only in the callback when the user agrees, and the
			// file name is returned whatever the answer.
			GTMessenger.Send (new GTAskUserMessage ("Dialog_File_Already_Exists", "Dialog_File_Already_Exists_Overwrite",
				MessageDialogStyle.AffirmativeAndNegative,
				ret => { if (ret == MessageDialogResult.Affirmative) { File.Copy (chosenFile, destFileName, true); } },
				YesNoDialogSettings));
		} else { File.Copy (chosenFile, destFileName, true); }
		// In sync mode the image is also copied into the local image folder, replacing any file of
		// the same name there.
		if (GTGlobals.AppStatus.Contains (GTAppStates.SyncMode)) {
			var localProjects = GTAppUtil.GetProjectsImageFolder ();
			var destFileNameLocal = Path.Combine (localProjects!, Path.GetFileName (chosenFile));
			File.Copy (chosenFile, destFileNameLocal, true);
		}
		return Path.GetFileName (chosenFile);
	}

	protected static string? OpenFolderDialog (string? rootDir, bool folderNameOnly = true) {
		var dialog = new Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog {
			InitialDirectory = rootDir,
			IsFolderPicker = true,
			Multiselect = false
		};
		if (dialog.ShowDialog () != Ok) { return null; }
		// Only the last path segment is returned: for example, C:\proj\alpha gives alpha.
		if (folderNameOnly) { return Path.GetFileName (dialog.FileName); }
		return dialog.FileName;
	}
}
