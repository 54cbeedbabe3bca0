/*
 * Edits one network mapping (Lw value, UNC path, connect and reconnect flags) of a system
 * environment record, using either its user fields or its Stools fields. FetchData loads the
 * record, copies the chosen field set into the bindable properties and fills the Global properties
 * from record 1. It sets IsInit last. After that, each property change except IsValid goes through
 * ChangeSetting, which validates and writes the values back to the same field set. The indexer
 * reports per-column errors using the same rules as Validate.
 */
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using Shared.i18n;
using Shared.Util;
using Shared.DB.Model;
using System.Windows;
using System.Windows.Input;
using Database.Model.Templates.System;
using Database.Model.System;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.ViewModel;
using PostSharp.Patterns.Model;

namespace GARDENOR.ViewModel;

[NotifyPropertyChanged(ExcludeExplicitProperties = true)]
public abstract class GTAbstractNetworkViewModel<T> : GTAbstractSystemEnvViewModel<IGTStandardSystemEnvs, T> where T : GTAbstractToolTipViewModel
{
	/// <summary>
	/// Set by FetchData. When true, FetchData and ChangeSetting use the user fields; when false,
	/// they use the Stools fields.
	/// </summary>
	private bool _isUserLw;
	/// <summary>
	/// Set by FetchData. ValidateLw requires a non-empty Lw only when this is Standard.
	/// </summary>
	private global::Shared.DB.Enums.GTAccessGroupType _type;

	protected abstract void SetTooltip(long id);

	public GTYesNo Connect
	{
		get;
		set;
	}
	
	public override string Error => string.Empty;

	public GTYesNo GlobalConnect
	{
		get;
		set;
	}

	public string GlobalLw
	{
		get;
		set;
	}

	public GTYesNo GlobalReconnect
	{
		get;
		set;
	}

	public string GlobalUserServer
	{
		get;
		set;
	}

	/// <summary>
	/// While Connect is No, no column reports an error, which matches Validate accepting any input
	/// in that state. An empty UserServer is allowed, but a non-empty one must be a UNC path.
	/// </summary>
	public override string this[string columnName]
	{
		get
		{
			if (Connect == GTYesNo.No)
			{
				return null;
			}
			switch (columnName)
			{
			case "UserServer":
				if (!global::Shared.Extensions.GTExtensions.IsEmpty(UserServer) && !UserServer.IsUncDrive())
				{
					return GTLangUtil.GetTranslation("Validation_No_Valid_UNC");
				}
				break;
			case "Lw":
				if (!ValidateLw())
				{
					return GTLangUtil.GetTranslation("Validation_No_Driveletter");
				}
				break;
			}
			return null;
		}
	}

	public string Lw
	{
		get;
		set;
	}

	public string PathLabel
	{
		get;
		set;
	}

	public GTYesNo Reconnect
	{
		get;
		set;
	}

	/// <summary>
	/// Built once and cached in TxTBoxButtonCmdWithParameter. Only the string "Unc" does anything;
	/// other parameters are ignored.
	/// </summary>
	[PostSharp.Patterns.Model.IgnoreAutoChangeNotification]
	public ICommand TextBoxButtonCmdWithParameter
	{
		get
		{
			object obj = TxTBoxButtonCmdWithParameter;
			if (obj == null)
			{
				GTSimpleCommand gTSimpleCommand = new GTSimpleCommand();
				gTSimpleCommand.CanExecuteDelegate = (object a) => true;
				gTSimpleCommand.ExecuteDelegate = delegate(object x)
				{
					if (x is string)
					{
						switch ((string)x)
						{
						case "Unc":
							ChangeUncFolder();
							break;
						}
					}
				};
				obj = gTSimpleCommand;
				TxTBoxButtonCmdWithParameter = (GTSimpleCommand)obj;
			}
			return (ICommand)obj;
		}
	}

	public string UserServer
	{
		get;
		set;
	}

	/// <summary>
	/// Changes made while FetchData loads values are not written back, because IsInit is still
	/// false. Skipping IsValid stops Validate's own assignment from triggering another pass.
	/// Invalid input leaves the record unchanged.
	/// </summary>
	protected override void ChangeSetting(string propertyName)
	{
		if (!IsInit)
		{
			return;
		}
		if (propertyName != "IsValid")
		{
			if (Validate())
			{
				if (_isUserLw)
				{
					ChangeUserSettings();
				}
				else
				{
					ChangeStoolsSettings();
				}
			}
		}
	}

	public void FetchData(long id, bool isUserLw, global::Shared.DB.Enums.GTAccessGroupType type)
	{
		FetchData(id, type);
		_type = type;
		SetTooltip(id);
		_isUserLw = isUserLw;
		// When editing record 1 itself, the Global properties show default values instead of
		// record 1.
		var globalLws = new GTTblSystemEnv().AsInterface();
		globalLws.SetToDefault();
		if (id != 1L)
		{
			globalLws = GTDataBase.GetInstance().GetSystemEnv<IGTStandardSystemEnvs>(1L);
		}
		if (!isUserLw)
		{
			Lw = TblSystemEnv.StoolsLw;
			UserServer = TblSystemEnv.StoolsLwPath;
			Connect = TblSystemEnv.StoolsLwMapping;
			Reconnect = TblSystemEnv.PersistentStoolsLws;
			GlobalLw = globalLws.StoolsLw;
			GlobalReconnect = globalLws.PersistentStoolsLws;
			GlobalUserServer = globalLws.StoolsLwPath;
			GlobalConnect = globalLws.StoolsLwMapping;
		}
		else
		{
			Lw = TblSystemEnv.UserLw;
			Connect = TblSystemEnv.UserLwMapping;
			Reconnect = TblSystemEnv.PersistentUserLws;
			UserServer = TblSystemEnv.UserServer;
			GlobalLw = globalLws.UserLw;
			GlobalReconnect = globalLws.PersistentUserLws;
			GlobalUserServer = globalLws.UserServer;
			GlobalConnect = globalLws.UserLwMapping;
		}
		// Write-back through ChangeSetting starts only after this point, once IsInit is set.
		InitToolTips(id == 1);
		IsInit = true;
	}

	private void ChangeStoolsSettings()
	{
		// A single character gets a colon appended, so "K" is stored as "K:". Empty or
		// two-character values are stored as entered.
		TblSystemEnv.StoolsLw = ((Lw.IsEmpty() || Lw.Length != 1) ? Lw : (Lw + ":"));
		TblSystemEnv.StoolsLwMapping = Connect;
		TblSystemEnv.PersistentStoolsLws = Reconnect;
		TblSystemEnv.StoolsLwPath = UserServer;
	}

	private void ChangeUncFolder()
	{
		// A null result leaves UserServer unchanged.
		string text = GTGenericProjectAdminViewModel.OpenFolderDialog(GTAppUtil.GetProjectsFolder("parametric"), false);
		if (text != null)
		{
			UserServer = text;
		}
	}

	private void ChangeUserSettings()
	{
		TblSystemEnv.UserLw = ((Lw.IsEmpty() || Lw.Length != 1) ? Lw : (Lw + ":"));
		TblSystemEnv.UserLwMapping = Connect;
		TblSystemEnv.PersistentUserLws = Reconnect;
		TblSystemEnv.UserServer = UserServer;
	}

	private bool Validate()
	{
		IsValid = true;
		if (Connect == GTYesNo.No)
		{
			return IsValid;
		}
		// Lw must be valid, and UserServer must be empty or a UNC path.
		IsValid = ValidateLw() && (global::Shared.Extensions.GTExtensions.IsEmpty(UserServer) || UserServer.IsUncDrive());
		return IsValid;
	}

	/// <summary>
	/// For Standard type, Lw is required; for other types, an empty Lw passes. A non-empty value
	/// must be a letter, optionally followed by ':'. For example, "K" and "K:" pass, while "KK",
	/// "1:" and "K:\\" fail.
	/// </summary>
	private bool ValidateLw()
	{
		if (_type == global::Shared.DB.Enums.GTAccessGroupType.Standard)
		{
			if (Lw.IsEmpty() || (Lw.Length != 1 && Lw.Length != 2))
			{
				return false;
			}
			return char.IsLetter(Lw[0]) && (Lw.Length == 1 || Lw[1] == ':');
		}
		if (!Lw.IsEmpty())
		{
			if (Lw.Length != 1 && Lw.Length != 2)
			{
				return false;
			}
			return char.IsLetter(Lw[0]) && (Lw.Length == 1 || Lw[1] == ':');
		}
		return true;
	}
}
