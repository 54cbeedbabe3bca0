/*
 * Edits the client settings of one system environment record. FetchData copies the record's fields
 * into bindable properties, builds the provider list, loads the provider and its config, and then
 * sets IsInit. After that, ChangeSetting copies every property back into TblSystemEnv. A change to
 * the provider or its config also resets the global authentication state in GTGlobals.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Input;

using Api.Enums.ELROTRA;

using Database.Model;
using Database.Model.System;
using Database.Model.Templates.System;

using GARDENOR.Auth;
using GARDENOR.Shared;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.ViewModel;

using MahApps.Metro.Controls.Dialogs;

using PostSharp.Patterns.Model;

using Shared.DB.Enums;
using Shared.DB.Model;
using Shared.Enums.ELROTRA;
using Shared.Util;

using Action = System.Action;

namespace GARDENOR.ViewModel
{
	[NotifyPropertyChanged(ExcludeExplicitProperties = true)]
	public class GTStoolsClientViewModel : GTAbstractSystemEnvViewModel<IGTStandardSystemEnvs, GTStoolsClientToolTipViewModel>
	{
		/// <summary>
		/// Backing field for AuthProvider; set only through SetProperty, which the setter calls
		/// directly or from the dialog callback.
		/// </summary>
		private string _authProvider;
		/// <summary>
		/// Record id saved by FetchData; Validate accepts record 1 unconditionally.
		/// </summary>
		private long _id;
		private int? _licenseAutoCheckin;

		public string AuthProvider
		{			
			get => _authProvider;
			set
			{
				// "Windows User" is stored at once. Any other name goes through
				// CheckAdvancedExtensions first. Its callback stores that name on an affirmative
				// result and otherwise falls back to "Windows User", so both paths raise a change
				// notification.
				if (value == "Windows User")
				{
					SetProperty(ref _authProvider, value);
					OnPropertyChanged();
				}
				else
				{
					GTGlobals.CheckAdvancedExtensions("Global_Lic_Warning", "Global_Lic_Warning_Auth", ret => {
						if (ret == MessageDialogResult.Affirmative)
							SetProperty(ref _authProvider, value);
						else
							SetProperty(ref _authProvider, "Windows User");
						OnPropertyChanged();
					});
						
				}
			}
		}
		public string AuthProviderConfig { get; set; }
		public List<string> AuthProviderList { get; set; }
		public GTYesNo CreateDesktopLink { get; set; }
		public bool DeleteFromClient { get; set; }
		public string DesktopLinkArguments { get; set; }
		public string DesktopLinkDisplayName { get; set; }
		public string DesktopLinkExecutionPath { get; set; }
		public GTYesNo DisableSupport { get; set; }
		public GTYesNo DisplayCreoSel { get; set; }
		public GTDisplayProjects DisplayInvalidProjects { get; set; }
		public GTYesNo DisplayLangSel { get; set; }
		public GTYesNo DisplayWarnings { get; set; }
		/// <summary>
		/// No error text is reported for the whole object or for any single column.
		/// </summary>
		public override string Error => string.Empty;
		public IGTStandardSystemEnvs GlobalValues { get; set; }
		public string HelpUrl { get; set; }
		public override string this[string columnName] => null;
		public int? ItemsPerPage { get; set; }
		public int? LicenseAutoCheckin
		{
			get => _licenseAutoCheckin;
			set
			{
				// Non-null values are clamped to 3..10, so 1 becomes 3 and 12 becomes 10. Null
				// passes through unchanged.
				if (value != null)
				{
					if (value < 3) value = 3;
					if (value > 10) value = 10;
				}

				SetProperty(ref _licenseAutoCheckin, value);
				OnPropertyChanged();
			}
		}
		public GTYesNo LogNoProjectPermissions { get; set; }		
		public string Name { get; set; }
		public List<int?> RowList { get; }
		public int? RowsCount { get; set; }
		public GTYesNo SendErrorResult { get; set; }
		/// <summary>
		/// Created on first access and cached in TxTBoxButtonCmdWithParameter. Only the string
		/// parameter "DesktopLinkExecutionPath" does anything; any other parameter is ignored.
		/// </summary>
		public ICommand TextBoxButtonCmdWithParameter => TxTBoxButtonCmdWithParameter ?? (TxTBoxButtonCmdWithParameter = new GTSimpleCommand {
			CanExecuteDelegate = x => true,
			ExecuteDelegate = x => {
				if (!(x is string name)) return;
				if (name == "DesktopLinkExecutionPath")
					ChangeExecutionPath();				
			}
		});
		protected override void ChangeSetting(string propertyName)
		{
			// Property assignments made before FetchData sets IsInit are not copied into the
			// record.
			if (!IsInit)
				return;
			// Changes to IsValid are skipped, since Validate itself assigns IsValid.
			if (propertyName != "IsValid" && Validate())
			{
				TblSystemEnv.DisplayWarnings = DisplayWarnings;
				TblSystemEnv.DisplayInvalidProjects= DisplayInvalidProjects;
				TblSystemEnv.DisableSupport = DisableSupport;
				TblSystemEnv.DisplayLangSel = DisplayLangSel;
				TblSystemEnv.SendErrorResult = SendErrorResult;
				TblSystemEnv.LogNoProjectPermissions = LogNoProjectPermissions;
				// The bool is stored as 1 or 0, and FetchData treats only 1 as true.
				TblSystemEnv.DeleteFromClient = DeleteFromClient ? 1 : 0;
				TblSystemEnv.CreateDesktopLink = CreateDesktopLink;
				TblSystemEnv.DesktopLinkArguments = DesktopLinkArguments;
				TblSystemEnv.DesktopLinkExecutionPath = DesktopLinkExecutionPath;
				TblSystemEnv.DesktopLinkDisplayName = DesktopLinkDisplayName;
				TblSystemEnv.ItemsPerPage = ItemsPerPage;
				TblSystemEnv.HelpUrl = HelpUrl;
				TblSystemEnv.LicenseAutoCheckin = LicenseAutoCheckin;

				// The handler is swapped only when AuthProvider is the changed property and
				// differs from the stored value. "Windows User" selects the LDAP handler; any
				// other name selects the custom handler.
				if (propertyName == nameof(AuthProvider) && TblSystemEnv.AuthProvider != AuthProvider) {
					TblSystemEnv.AuthProvider = AuthProvider;
					GTGlobals.AuthChanged = true;
					GTGlobals.CustomAuthRequester = null;					
					GTGlobals.AuthProviderHandler = AuthProvider == "Windows User" ? (IGTAuthProvider) new GTLdapAuthProvider() : new GTCustomAuthProvider();					
				}

				// The stored config is UTF-8 bytes; null is read as an empty string, so an empty
				// edit is not treated as a change.
				var providerConfig = TblSystemEnv.AuthProviderConfig == null ? string.Empty : Encoding.UTF8.GetString(TblSystemEnv.AuthProviderConfig);
				if (propertyName == nameof(AuthProviderConfig) && !string.Equals(AuthProviderConfig, providerConfig)) {
					// ASCIIEncoding.UTF8 is the inherited Encoding.UTF8, so this encoding matches
					// the decoding above.
					TblSystemEnv.AuthProviderConfig = ASCIIEncoding.UTF8.GetBytes(AuthProviderConfig);
					GTGlobals.AuthChanged = true;
					GTGlobals.CustomAuthRequester = null;
				}
			}
		}
		public void ChangeProviderConfig(string file)
		{
			// Reads the whole file as text; exceptions from File.ReadAllText reach the caller.
			AuthProviderConfig = File.ReadAllText(file);
		}
		public override void FetchData(long id, GTAccessGroupType type)
		{
			base.FetchData(id, type);				
			DisplayWarnings = TblSystemEnv.DisplayWarnings;
			DisplayInvalidProjects = TblSystemEnv.DisplayInvalidProjects;
			DisableSupport = TblSystemEnv.DisableSupport;
			DisplayLangSel = TblSystemEnv.DisplayLangSel;
			SendErrorResult = TblSystemEnv.SendErrorResult;
			LogNoProjectPermissions = TblSystemEnv.LogNoProjectPermissions;
			DeleteFromClient = (TblSystemEnv.DeleteFromClient == 1);
			CreateDesktopLink = TblSystemEnv.CreateDesktopLink;
			DesktopLinkArguments = TblSystemEnv.DesktopLinkArguments;
			DesktopLinkExecutionPath = TblSystemEnv.DesktopLinkExecutionPath;
			DesktopLinkDisplayName = TblSystemEnv.DesktopLinkDisplayName;
			ItemsPerPage = TblSystemEnv.ItemsPerPage;
			HelpUrl = TblSystemEnv.HelpUrl;
			LicenseAutoCheckin = TblSystemEnv.LicenseAutoCheckin;

			// The list is rebuilt on every fetch, with "Windows User" always as the first entry.
			AuthProviderList = new List<string>() { "Windows User" };
			var path = GTAppUtil.GetAuthProviderFolder();
			if (GTFileUtil.DirectoryExists(path))
				GetAuthProviders(path);

			_id = id;

			// Records other than 1 show the provider and config of record 1. Record 1 shows its
			// own values and gets a fresh default GlobalValues. Either way, a non-Windows provider
			// passes through the AuthProvider setter's dialog.
			if (id != 1) {
				GlobalValues = GTDataBase.GetInstance().GetSystemEnv<IGTStandardSystemEnvs>(1);
				AuthProvider = GlobalValues.AuthProvider;
				AuthProviderConfig = GlobalValues.AuthProviderConfig == null ? string.Empty : Encoding.UTF8.GetString(GlobalValues.AuthProviderConfig);
			}
			else {
				GlobalValues = new GTTblSystemEnv().AsInterface();
				GlobalValues.SetToDefault();
				AuthProvider = TblSystemEnv.AuthProvider;
				AuthProviderConfig = TblSystemEnv.AuthProviderConfig == null ? string.Empty : Encoding.UTF8.GetString(TblSystemEnv.AuthProviderConfig);
			}

			// The flag is true only when the global record 1 is loaded.
			InitToolTips(id == 1);
			IsInit = true;
		}
		private void ChangeExecutionPath()
		{
			var path =	GTGenericProjectAdminViewModel.OpenFolderDialog("", false);			
			// A null result leaves the current path unchanged.
			if (path == null)
				return;
			DesktopLinkExecutionPath = path;
		}		
		private void GetAuthProviders(string path)
		{
			foreach (string file in Directory.EnumerateFiles(path))
			{
				// Files ending in ".cfg" are skipped. Every other top-level file name, extension
				// included, becomes an entry.
				if (Path.GetExtension(file) == ".cfg")
					continue;
				AuthProviderList.Add(Path.GetFileName(file));
			}
		}
		private bool Validate()
		{
			// IsValid is set to true first, so the method returns true for every record.
			IsValid = true;		
			return _id == 1 || IsValid;
		}
	}
}
