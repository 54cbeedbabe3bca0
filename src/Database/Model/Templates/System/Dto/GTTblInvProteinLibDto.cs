/*
 * Represents one protein library entry for UI binding: its path, active flag and library type,
 * plus the usage it belongs to. A text-box button command, given "Path", announces the trigger
 * through the messenger and lets the user pick a file that replaces the path. Copy makes an entry
 * for another usage, while ResetChangeableValues restores only path and active state.
 */
using System;
using System.Windows.Input;
using App_Inventor.DApp.Inventor.Enums;
using GARDENOR.Messages;
using GARDENOR.Shared.DB.DTO;
using Microsoft.WindowsAPICodePack.Dialogs;
using PostSharp.Patterns.Model;
using Shared.DB.Enums;
using Shared.Extensions;
using Shared.Messages.Impl;
using Shared.Util;
using Shared.ViewModel;

namespace Database.Model.Templates.System.Dto;

[NotifyPropertyChanged(ExcludeExplicitProperties = true)]
[HasInherited]
public class GTTblInvProteinLibDto : GTBindableBaseNoValidation, IGTInvLibDto, ICloneable
{
	public bool Active { get; set; }
	public string DisplayName => this.LibPath;
	public long Id { get; set; }
	public string LibPath { get; set; }

	public GTInvLibType LibType => this.ProteinLibType;
	public long? OriginalId { get; set; }

	public GTInvLibType ProteinLibType { get; set; }

	private GTSimpleCommand _textBoxButtonCmdWithParameter;

	public ICommand TextBoxButtonCmdWithParameter
	{
		// Built lazily on first access and reused afterwards; any parameter other than "Path" does
		// nothing.
		get { return _textBoxButtonCmdWithParameter ?? (_textBoxButtonCmdWithParameter = new GTSimpleCommand { CanExecuteDelegate = (_) => true, ExecuteDelegate = (x) => { var parameter = x as string; if (parameter == "Path") this.ChangePath(); } }); }
	}

	public long UsageId { get; set; }

	public GTUsageType UsageType { get; set; }

	public IGTInvLibDto Copy(long newId)
	{
		// Id and Active are not copied, so the new entry starts with defaults for both.
		var dto = new GTTblInvProteinLibDto
		{
			UsageId = newId,
			UsageType = this.UsageType,
			LibPath = this.LibPath,
			ProteinLibType = this.ProteinLibType
		};
		if (this.UsageType == GTUsageType.SysEnv)
		{
			// A copy of a copy keeps the earliest OriginalId instead of the intermediate Id.
			dto.OriginalId = this.OriginalId ?? this.Id;
		}
		return dto;
	}

	public void ResetChangeableValues(IGTInvLibDto dto)
	{
		if (dto is not GTTblInvProteinLibDto protLib)
			return;
		this.LibPath = protLib.LibPath;
		this.Active = protLib.Active;
	}

	public object Clone()
	{
		return this.MemberwiseClone();
	}

	private void ChangePath()
	{
		GTMessenger.Send(new GTTextBoxCommandTriggered(this));
		// Starts browsing in the current file's folder, or the app data folder when no path is
		// set.
		var folderPath = (this.LibPath.IsEmpty()) ? GTAppUtil.GetDataFolder("inventor") : global::System.IO.Path.GetDirectoryName(this.LibPath);
		var matPath = GTTblInvProteinLibDto.OpenFileDialog(folderPath);
		// Cancelling the dialog leaves LibPath unchanged.
		if (matPath == null)
			return;
		this.LibPath = matPath;
	}

	private static string OpenFileDialog(string rootDir)
	{
		var ofn = new CommonOpenFileDialog { InitialDirectory = rootDir, IsFolderPicker = false, Multiselect = false };

		if (ofn.ShowDialog() == CommonFileDialogResult.Ok)
			return ofn.FileName;
		return null;
	}
}
