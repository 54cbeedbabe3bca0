/*
 * Represents one Creo project for the configurator: it wraps the project record, its application,
 * system settings and license context, and keeps them in step with a shared view model. The
 * constructor copies a few record values, loads start keys from several scopes, applies the stored
 * or command-line customizations, picks an icon and attaches the view model, in that order.
 * License checks (CalcLic, CheckBorrowing, DoStarterValidations) set or clear error objects both
 * here and on the project the view model points to, and may lock the project. UI accessors
 * spin-wait until another thread has set Model or its AppViewModel. IsDebug follows the CreoDebug
 * app state through messenger registrations.
 */
using GARDENOR.Configurator.UI.Controls.Projects;
namespace GARDENOR.Core.DApp.Creo
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;

	using global::Api.Enums.ELROTRA;

	using CreoApp;
	using CreoApp.Database;


	using global::Database.Model.System;
	using global::Database.Model.Templates.System;

	using GARDENOR.Configurator.UI;
	using GARDENOR.Shared.Config;
	using GARDENOR.Shared.DApp.Creo;
	using GARDENOR.Shared.DApp.Creo.License;
	using GARDENOR.Shared.DApp.Creo.UI;
	using GARDENOR.Shared.DApp.Generic;
	using GARDENOR.Shared.DApp.Generic.UI.Admin;
	using GARDENOR.Shared.DB;
	using GARDENOR.Shared.DB.DTO;
	using GARDENOR.Shared.DB.Model;
	using GARDENOR.Shared.Logging;
	using GARDENOR.Shared.Util;
	using GARDENOR.ViewModel;

	using global::Shared;
	using global::Shared.AppStatus;
	using global::Shared.DApp;
	using global::Shared.DApp.Generic;
	using global::Shared.DB.DTO;
	using global::Shared.DB.Enums;
	using global::Shared.DB.Model;
	using global::Shared.Enums;
	using global::Shared.Enums.ELROTRA;
	using global::Shared.Extensions;
	using global::Shared.i18n;
	using global::Shared.Messages;
	using global::Shared.Messages.Impl;
	using global::Shared.Util;
	using global::Shared.XtOpHandle;

	using PostSharp.Patterns.Model;

	[NotifyPropertyChanged(ExcludeExplicitProperties = true)]
	public sealed class GTCreoProject : GTAbstractProject<GTCreoApp, GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoViewModelHandler, GTCreoLicenseContext>
	{

		/// <summary>
		/// True only when the system setting DupGroup is Yes; CalcLic uses it to choose between its
		/// two sets of license-warning rules.
		/// </summary>
		private readonly bool _dupGroup;
		/// <summary>
		/// Language id read from the record before DoCustomizations may overwrite Prj.TxtLangId, so
		/// the view model still gets the project's original language.
		/// </summary>
		private readonly string _origLang;

		/// <summary>
		/// Service URL from the record, handed to the view model when it is first created.
		/// </summary>
		private readonly string _wtUrl;

		/// <summary>
		/// Cached customization view; stays null until the first CustomizationUi get, or in admin
		/// mode where no view is built.
		/// </summary>
		private UIElement _cui;

		/// <summary>
		/// Optional display name override; while null, DisplayName falls back to the project's
		/// application name.
		/// </summary>
		private string _displayName;

		/// <summary>
		/// Order matters here: PsfKeyList gets an empty list before CalcPsfKeys, so it stays
		/// non-null when no advanced-extension license exists. CreateViewModel runs last so the
		/// view model sees the customized key and language.
		/// </summary>
		public GTCreoProject(GTCreoApp app, GTCreoProjectDto prj, IGTCreoSystemEnvs sysEnv, GTCreoLicenseContext licenseContext)
			: base(app, prj, sysEnv, licenseContext)
		{
			_origLang = prj.TxtLangId;
			_wtUrl = prj.ElrotraWcSrvUrl;
			_dupGroup = sysEnv.DupGroup == GTYesNo.Yes;
			PsfKeyList = new List<GTPsfKeyUsageDto>();
			Release = app.GetRelease();
			IsDebug = GTGlobals.AppStatus.Contains(GTAppStates.CreoDebug);
			// These registrations keep IsDebug in step when the CreoDebug state is added or
			// removed after construction.
			GTMessenger.Register<GTAddAppStatus>(this, CheckAddDebug);
			GTMessenger.Register<GTRemoveAppStatus>(this, CheckRemoveDebug);
			CalcPsfKeys(prj);
			DoCustomizations();
			DecideImage(app, prj);
			CreateViewModel(app);
		}

		private string borrowEndDate;

		private bool isCustomized;

		private List<GTCreoLangId> langToShow;

		private GTCreoInformation projectInfoUi;

		private List<GTPsfKeyUsageDto> psfKeyList;

		private string release;

		private bool userMustDefine;

		public override string BorrowEndDate
		{
			get
			{
				return this.borrowEndDate;
			}

			set
			{
				this.borrowEndDate = value;
			}
		}

		/// <summary>
		/// Builds a fresh admin control on every get; nothing is cached.
		/// </summary>
		public override UIElement ConfigArea
		{
			get
			{
				return this.CreateNewAdminUi();
			}
		}

		public override UIElement CustomizationUi
		{
			get
			{
				// The first get builds the view through InitCustomView, which can block until
				// Model exists. In admin mode the result is null, so it is rebuilt on every get.
				UIElement ret = this._cui ?? (this._cui = this.InitCustomView());

				return ret;
			}

			set
			{
				this._cui = value;
			}
		}

		public override string DisplayName
		{
			get
			{
				return this._displayName ?? this.Prj.TxtApplProiName;
			}

			set
			{
				this._displayName = value;
			}
		}

		public bool IsCustomized
		{
			get
			{
				return this.isCustomized;
			}

			set
			{
				this.isCustomized = value;
			}
		}

		public List<GTCreoLangId> LangToShow
		{
			get
			{
				return this.langToShow;
			}

			set
			{
				this.langToShow = value;
			}
		}

		public GTCreoInformation ProjectInfoUi
		{
			get
			{
				return this.projectInfoUi;
			}

			private set
			{
				this.projectInfoUi = value;
			}
		}

		public override JalleMexType ProjectType
		{
			get
			{
				return JalleMexType.Creo;
			}
		}

		public List<GTPsfKeyUsageDto> PsfKeyList
		{
			get
			{
				return this.psfKeyList;
			}

			private set
			{
				this.psfKeyList = value;
			}
		}

		public override string Release
		{
			get
			{
				return this.release;
			}

			set
			{
				this.release = value;
			}
		}

		public bool UserMustDefine
		{
			get
			{
				return this.userMustDefine;
			}

			set
			{
				this.userMustDefine = value;
			}
		}

		public string UserUiDestination
		{
			get
			{
				return this.App.UserUiDest;
			}

			// The setter pushes the value to the app and to the view model, skipping whichever of
			// the two is null.
			set
			{
				if (this.App != null)
				{
					this.App.UserUiDest = value;
				}

				if (this.Model.AppViewModel != null)
				{
					this.Model.AppViewModel.UserUi = value;
				}
			}
		}

		/// <summary>
		/// Recomputes the "no free license" state (error number "8") from the view model's
		/// FreeLicCount. It does nothing when Model is null or the license is borrowed. Example:
		/// FreeLicCount 0, DisplayWarnings Yes and no current error gives a warning on both
		/// objects; a later call with FreeLicCount 2 clears it again.
		/// </summary>
		public void CalcLic()
		{
			if (this.Model == null)
			{
				return;
			}

			if (!this.IsBorrowed)
			{
				// The view model holds the project weakly; if the target has been collected, no
				// license state changes.
				this.Model.AppViewModel.Prj.TryGetTarget(out GTCreoProject creoProject);

				if (creoProject != null)
				{
					var vm = this.Model.AppViewModel.LicenseViewModel;

					// The first rule set applies unless duplicate groups are on and XtopFound is
					// present.
					if (!this._dupGroup || !GTGlobals.AppStatus.Contains(GTAppStates.XtopFound))
					{
						if (vm.FreeLicCount < 1 && this.Model != null && creoProject.ErrorObject == null
													&& creoProject.SysEnv.StandardSystemEnvs.DisplayWarnings == GTYesNo.Yes)
						{
							creoProject.ErrorObject = new GTErrorObject("8", "No free PTC Creo license available", GTErrorObject.GTSeverity.Warning);
							creoProject.HasWarnings = true;

							this.HasWarnings = true;
							this.ErrorObject = creoProject.ErrorObject;
						}
						else if (vm.FreeLicCount >= 1 && creoProject.ErrorObject != null
																			&& creoProject.ErrorObject.Error == "8"
																			&& creoProject.SysEnv.StandardSystemEnvs.DisplayWarnings
																			== GTYesNo.Yes)
						{
							creoProject.ErrorObject = null;
							creoProject.HasWarnings = false;

							this.HasWarnings = false;
							this.ErrorObject = creoProject.ErrorObject;
						}
						else if (creoProject.ErrorObject?.ErrorNumber == "8" && !(vm.FreeLicCount < 1 && creoProject.SysEnv.StandardSystemEnvs.DisplayWarnings == GTYesNo.Yes))
						{
							creoProject.ErrorObject = null;
							this.ErrorObject = null;
							creoProject.HasWarnings = false;
							this.HasWarnings = false;
						}
					}
					else
					{
						if (vm.FreeLicCount == 0 && !GTGlobals.AppStatus.Contains(GTAppStates.XtopFound)
							&& creoProject.SysEnv.StandardSystemEnvs.DisplayWarnings == GTYesNo.Yes)
						{
							creoProject.ErrorObject = new GTErrorObject("8", "No free PTC Creo license available", GTErrorObject.GTSeverity.Warning);
							this.ErrorObject = creoProject.ErrorObject;

							creoProject.HasErrors = true;
							this.HasErrors = true;
						}
						else if (creoProject.ErrorObject?.ErrorNumber == "8")
						{
							creoProject.ErrorObject = null;
							this.ErrorObject = null;
							creoProject.HasWarnings = false;
							this.HasWarnings = false;
						}
					}

					// Recalculates the view model so the UI reflects the changed error state;
					// CreateViewModel calls Calc on every call.
					this.CreateViewModel(creoProject.App);
				}
			}
		}

		/// <summary>
		/// Sets IsBorrowed and a translated "borrowed until" text, then registers local license
		/// servers when the license is not borrowed. LicVersion is parsed with the invariant
		/// culture and truncated, so "4.0" becomes 4. Any exception in the borrow lookup leaves the
		/// project marked as not borrowed.
		/// </summary>
		public void CheckBorrowing(GTCreoApp app)
		{
			try
			{
				DateTime? borrowEndDate = GTCreoAppUtil.GetBorrowEndDate(
					this.App.Features,
					(int)double.Parse(this.App.AppDefinition.LicVersion, System.Globalization.CultureInfo.InvariantCulture));

				this.IsBorrowed = borrowEndDate.HasValue;
				string d;

				if (!borrowEndDate.HasValue)
				{
					d = null;
				}
				else
				{
					DateTime dt = borrowEndDate.GetValueOrDefault();
					dt = dt.Date;

					// "d" gives the short date pattern of the current culture; the time part has
					// already been dropped.
					d = dt.ToString(@"d");
				}

				if (d == null)
				{
					d = "";
				}

				// With no borrow date the text is empty; otherwise the date is inserted into the
				// translated text.
				this.BorrowEndDate = d.IsEmpty() ? "" : GTLangUtil.GetTranslation("Lic_Borrowed_Until", d);
			}
			catch
			{
				this.IsBorrowed = false;
			}

			// Existieren Lokale Server
			if (!this.IsBorrowed && !GTGlobals.AppStatus.Contains(GTAppStates.Admin) && !app.LicServers.IsEmpty())
			{
				IGTCreoSystemEnvs timeOutFlexDto = GTGlobals.SystemEnvHandler.GetSysEnv<IGTCreoSystemEnvs>();
				// LicServers is a ';'-separated list, and one license-context message is sent per
				// entry; "a;b" sends two.
				foreach (var server in app.LicServers.Split(';'))
				{
					GTMessenger.Send(
						new GTAddPtcLicenseContextMessage(
							server,
							app.BaseLics,
							app.Features,
							app.AppDefinition.Strategy.GetPfPlStatus(),
							app.GetLicResFile(),
							timeOutFlexDto.TimeoutFlexServer.AsMilliseconds()));
				}
			}
		}

		/// <summary>
		/// Takes Model from the app's handler and creates AppViewModel only when each is missing,
		/// so repeated calls only rerun Calc.
		/// </summary>
		public override void CreateViewModel(GTCreoApp app)
		{
			if (this.Model == null)
			{
				this.Model = app.ViewModelHandler;
				this.Model.TagList = TagList;
			}

			if (this.Model.AppViewModel == null)
			{
				this.Model.AppViewModel = new GTCreoInfoViewModel(
					this,
					_wtUrl,
					_origLang,
					this.Model.AddOnNames);
			}

			this.Model.AppViewModel.Calc();
		}

		/// <summary>
		/// Logs the project's paths and keys, makes sure the view model exists, and then locks the
		/// project when the advanced extension status is set, the app is in neither admin nor
		/// worker mode, and no advanced-extension license is held. In any other case it returns
		/// right after the logging.
		/// </summary>
		public void DoStarterValidations(GTCreoApp app, GTCreoProjectDto p)
		{
            JalleMexLogger.GetInstance().AddMessage(
                p.IntProjectId,
                JalleMexType.Creo,
                $"Appl_Project_Dir: {this.Prj.TxtApplprojectdir}");

            JalleMexLogger.GetInstance().AddMessage(
                p.IntProjectId,
                JalleMexType.Creo,
                $"SUTDATA: {this.Prj.TxtElrotraData}");

            JalleMexLogger.GetInstance().AddMessage(
                p.IntProjectId,
                JalleMexType.Creo,
                $"Proe_Std_Key: {this.Prj.TxtProeKey}");

            JalleMexLogger.GetInstance().AddMessage(
                p.IntProjectId,
                JalleMexType.Creo,
                $"Proe_Dir: {this.App.AppDefinition.InstallDir}");

            JalleMexLogger.GetInstance().AddMessage(
                p.IntProjectId,
                JalleMexType.Creo,
                $"Common_Files_Dir: {this.App.AppDefinition.CommonFilesLocation}");

            JalleMexLogger.GetInstance().AddMessage(
                p.IntProjectId,
                JalleMexType.Creo,
                $"Proe_User_Dir: {app.ResolveSetting(this.Prj.TxtProeUserDir)}");

            JalleMexLogger.GetInstance().AddMessage(
                p.IntProjectId,
                JalleMexType.Creo,
                $"Information: {this.App.AppDefinition.DisplayName} "
                + $"{this.App.AppDefinition.GetRelease()} {this.App.AppDefinition.GetVersion()}");

            this.CreateViewModel(app);

			// check standard local license for adv ext
			if (!(!GTGlobals.AppStatus.Contains(GTAppStates.Admin) && !GTGlobals.AppStatus.Contains(GTAppStates.Worker)
				&& GTGlobals.GardeNorStati.Contains(GTGardenorStatus.AdvancedExt)) || GTGlobals.HasAdvExtLic)
				return;
			
			// Without a live project behind the view model's weak reference, the project is
			// neither locked nor flagged.
			this.Model.AppViewModel.Prj.TryGetTarget(out GTCreoProject project);
			if (project == null)
			{
				return;
			}

			project.ErrorObject = new GTErrorObject("-8", "No free gardenor_adv_ext license available", GTErrorObject.GTSeverity.Error);
			this.ErrorObject = project.ErrorObject;

			this.IsLocked = true;

			JalleMexLogger.GetInstance().AddMessage(
				p.IntProjectId,
				JalleMexType.Creo,
				$"Deactivated: No free gardenor_adv_ext license available");
		}

		/// <summary>
		///  Does the expensive validation of this project.
		///  Should only be called asynchronously.
		/// </summary>
		/// <param name="app">
		///  The application.
		/// </param>
		public void DoValidate(GTCreoApp app)
		{
			// Outside admin mode, errors are cleared before app.OnValidate, so a
			// GTValidationException thrown there sets a fresh ErrorObject and IsValid false.
			// Exceptions of other types propagate to the caller. In admin mode only IsValid is
			// set.
			try
			{
				if (!GTGlobals.AppStatus.Contains(GTAppStates.Admin))
				{
					// FilterCreoLang Yes limits the list to installed languages; any other value
					// lists all of them.
					this.LangToShow = this.SysEnv.FilterCreoLang == GTYesNo.Yes
											  ? this.App.AppDefinition.GetInstalledLang()
											  : this.App.AppDefinition.GetAllLang();

					this.ErrorObject = null;
					this.HasErrors = false;

					app.SetError(null);
					app.OnValidate(this);

					this.CheckBorrowing(app);
				}

				this.IsValid = true;
			}
			catch (GTValidationException ex)
			{
				this.IsValid = false;
				this.ErrorObject = ex.ErrorObject;
			}
		}

		/// <summary>
		/// Only the Creo type has a default grouping; any other type throws with the type's name as
		/// the message.
		/// </summary>
		public override JalleMexGrouping GetDefaultGrouping()
		{
			switch (this.Prj.GetCreoType())
			{
				case CreoTypes.Creo:
					return JalleMexGrouping.Parametric;
			}

			throw new ArgumentOutOfRangeException(this.Prj.GetCreoType().ToString());
		}

		public override string GetDescription()
		{
			return this.Prj.TxtProjectName;
		}

		public override bool GetHidden()
		{
			return base.Prj.BlnHidden;
		}

		public override UIElement GetInformationUi()
		{
			return this.WaitForModel();
		}

		public override long GetKey()
		{
			return base.Prj.IntProjectId;
		}

		/// <summary>
		/// A project filter of Inherit defers to the system setting; otherwise the project's own
		/// setting is used.
		/// </summary>
		public List<GTCreoLangId> GetLangToShow()
		{
			return this.App.GetLangsToShow(this.Prj.FilterCreoLang == GTYesNo.Inherit
														? this.SysEnv.FilterCreoLang
														: this.Prj.FilterCreoLang);
		}

		public string GetLicserverFromPsf()
		{
			return this.App.GetLicServerFromPsf();
		}

		public override bool GetLocked()
		{
			return base.Prj.BlnLocked;
		}

		public override string GetName()
		{
			return this.Prj.TxtApplProiName;
		}

		public override IGTIsSortable GetNewSortableViewModel()
		{
			return new GTCreoProjectViewModel();
		}

		public void LicMightChanged()
		{
			this.CalcLic();
		}

		public override void RefreshCustomGroups()
		{
			this.GroupPosHolder.Clear();
			var assocEntities = GTDataBase.GetInstance().GetGroupsForGrouping(this.Id, this.ProjectType);

			foreach (GTCustomProjectGroupAssocEntity assocEntity in assocEntities)
			{
				this.GroupPosHolder.Add(assocEntity.CpgId, assocEntity.Pos);
			}

			this.OnPropertyChanged(nameof(this.GroupPos));
		}

		/// <summary>
		/// Both revalidation overrides forward to the view model and need Model and AppViewModel to
		/// be set.
		/// </summary>
		public override void ReValidateModel(bool fullValidation)
		{
			this.Model.AppViewModel.ReValidateProject(fullValidation);
		}

		public override void ReValidateProject(bool fullValidation)
		{
			this.Model.AppViewModel.ReValidateProject(fullValidation);
		}

		public override void ReValidateSelectables()
		{
			base.ReValidateSelectables();
			this.CreateViewModel(this.App);
		}

		/// <summary>
		/// Does nothing until the view model exists.
		/// </summary>
		public void SetPsfKeyInModel(GTPsfKeyUsageDto psf)
		{
			if (this.Model?.AppViewModel == null)
			{
				return;
			}

			this.Model.AppViewModel.SelectedStartKey = psf;
		}

		/// <summary>
		/// An empty input leaves the list as it is; a non-empty input replaces it. The lazy Where
		/// checks the list as it fills, so duplicates within the input are added only once.
		/// </summary>
		private void AddPsfKeys(List<GTPsfKeyUsageDto> keys)
		{
			if (!keys.Any())
			{
				return;
			}

			this.PsfKeyList.Clear();
			foreach (var psfKey in keys.Where(k => !this.PsfKeyList.Contains(k)))
			{
				this.PsfKeyList.Add(psfKey);
			}
		}

		/// <summary>
		/// Runs only when an advanced-extension license exists. Scopes load from standard (id 1)
		/// through units, computer group and user group to project, and each non-empty scope
		/// replaces the previous one, so the most specific non-empty scope wins. Example: standard
		/// has 3 keys and project has 1, so the list ends with that 1 key. Unit lookup failures are
		/// ignored; any other failure is logged and empties the list.
		/// </summary>
		private void CalcPsfKeys(GTCreoProjectDto p)
		{
			try
			{
				if (GTGlobals.HasAdvExtLic)
				{
					this.PsfKeyList = new GTCreoDatabase().GetPsfKeyForProject(1, GTAccessGroupType.Standard).ToList();

					try
					{
						if (GTGlobals.UseUnits())
						{
							foreach (GTTreeViewUnitItemDto unit in GTAbstractGlobals.CurrentUnits.Where(u => !u.Unit.TxtUnitName.IsEmpty()))
							{
								// A unit without a system environment id is queried with -1.
								this.AddPsfKeys(new GTCreoDatabase().GetPsfKeyForProject(unit.Unit.IntSysEnvId.GetValueOrDefault(-1), GTAccessGroupType.Unit).ToList());
							}
						}
					}
					catch
					{
					}

					GTComputerGroupEntity computerGroup = GTDataBase.GetInstance().GetComputerGroupForCurrentMachine();
					if (computerGroup?.IntSystemEnvId != null)
					{
						this.AddPsfKeys(new GTCreoDatabase().GetPsfKeyForProject(computerGroup.IntSystemEnvId.GetValueOrDefault(), GTAccessGroupType.Computergroup).ToList());
					}

					GTUserGroupEntity userGroup = GTDataBase.GetInstance().GetUserGroupForCurrentUser();
					if (userGroup?.IntSystemEnvId != null)
					{
						this.AddPsfKeys(new GTCreoDatabase().GetPsfKeyForProject(userGroup.IntSystemEnvId.GetValueOrDefault(), GTAccessGroupType.Usergroup).ToList());
					}

					this.AddPsfKeys(new GTCreoDatabase().GetPsfKeyForProject(p.IntProjectId, GTAccessGroupType.Project).ToList());
				}
			}
			catch (Exception ex)
			{
				Logger.Error(ex);
				this.PsfKeyList = new List<GTPsfKeyUsageDto>();
			}
		}

		/// <summary>
		/// Sets IsDebug only when the added state is CreoDebug.
		/// </summary>
		private void CheckAddDebug(object recipient, GTAddAppStatus obj)
		{
			if (obj.NewState == GTAppStates.CreoDebug)
			{
				this.IsDebug = true;
			}
		}

		/// <summary>
		/// Clears IsDebug only when the removed state is CreoDebug.
		/// </summary>
		private void CheckRemoveDebug(object recipient, GTRemoveAppStatus obj)
		{
			if (obj.RemoveState == GTAppStates.CreoDebug)
			{
				this.IsDebug = false;
			}
		}

		/// <summary>
		/// Builds the project admin control with its service and environment-settings presenters.
		/// </summary>
		private GTGenericAdminControl CreateNewAdminUi()
		{
			GTGenericAdminControl control = new GTGenericAdminControl();

			var projectUi = new GTCreoProjectAdminUi(this.Id);
			control.AddToContent(projectUi);

			projectUi.SetWtPresenter(
				new GTWindchillControl(
					new GTWindchillViewModel<GTCreoProjectDto>(this.Prj, null)));
			projectUi.SetEnvPresenter(new GTPrjEnvSettingsControl(this.Prj.IntProjectId, this.GetType()));

			return control;
		}

		/// <summary>
		/// Takes the release's major number for the icon name: "11.0" gives "11" and "9.0" gives
		/// "9". A custom image is used only when the record names one and that file exists in the
		/// project image folder.
		/// </summary>
		private void DecideImage(GTCreoApp app, GTCreoProjectDto p)
		{
			int.TryParse(app.GetRelease()?.Split('.')[0], out int icoVersion);
			var iniReleaseSub = icoVersion < 10 ? app.GetRelease()?.Substring(0, 1) : app.GetRelease()?.Substring(0, 2);

			this.Img = p.TxtProjectImage.IsEmpty() || !System.IO.File.Exists(System.IO.Path.Combine(GTAppUtil.GetProjectsImageFolder(), p.TxtProjectImage))
						   ? $@"Resources/creo{iniReleaseSub}_{p.GetCreoType().GetApplicationTypeAttribute()}.png"
						   : System.IO.Path.Combine(GTAppUtil.GetProjectsImageFolder(), p.TxtProjectImage);
		}

		/// <summary>
		/// Applies the user's stored start key and language, and the "gardenor:L" argument; skipped
		/// in admin mode.
		/// </summary>
		private void DoCustomizations()
		{
			if (GTGlobals.AppStatus.Contains(GTAppStates.Admin))
			{
				return;
			}

			List<GTTblProjectCustom> customsList = GTGlobals.UserCustomization.GetCustomizations(this.Prj.IntProjectId);

			// Nothing is done when there are no stored customizations and no "gardenor:L"
			// argument.
			if (customsList.Count == 0 && !GTAbstractGlobals.CmdArgs.ContainsKey("gardenor:L"))
			{
				return;
			}

			// Customize Std Key
			if (this.Prj.TxtProeKey.IsEmpty())
			{
				try
				{
					GTTblProjectCustom customContent = customsList.First(x => x.Key == "txtProeKey");

					IEnumerable<GTPsfKeyUsageDto> psfKeys =
						new GTCreoDatabase().GetPsfKeyForProject(this.Prj.IntProjectId, GTAccessGroupType.Project).ToList();

					if (GTGlobals.UseUnits())
					{
						foreach (GTTreeViewUnitItemDto unit in GTAbstractGlobals.CurrentUnits.Where(u => !u.Unit.TxtUnitName.IsEmpty()))
						{
							// Once keys are found, the remaining units are skipped.
							if (!psfKeys.Any())
							{
								psfKeys = new GTCreoDatabase().GetPsfKeyForProject(unit.Unit.IntId, GTAccessGroupType.Unit).ToList();
							}
						}
					}

					if (!psfKeys.Any())
					{
						psfKeys = new GTCreoDatabase().GetPsfKeyForProject(1, GTAccessGroupType.Standard).ToList();
					}

					GTPsfKeyUsageDto key = psfKeys.First(x => x.KeyId == long.Parse(customContent.Value));

					this.Prj.TxtProeKey = key.PsfKey;
				}
				catch
				{
				}
			}

			// Customize Language
			if (this.SysEnv.DisplayLangSel != GTYesNo.Yes)
			{
				return;
			}

			try
			{
				// A "gardenor:L" command argument takes precedence over the stored "txtLANGID"
				// customization.
				if (GTAbstractGlobals.CmdArgs.ContainsKey("gardenor:L"))
				{
					int value = GetValueByCommandArgAttribute(GTAbstractGlobals.CmdArgs.GetCmdArg("gardenor:L"));

					// An unknown argument gives -1 and returns without applying the stored
					// language either.
					if (value < 0)
					{
						return;
					}

					// The enum's numeric value is stored as the language id.
					this.Prj.TxtLangId = value.ToString();

					this.IsCustomized = true;
				}
				else
				{
					GTTblProjectCustom customContent = customsList.First(x => x.Key == "txtLANGID");
					this.Prj.TxtLangId = customContent.Value;
					this.IsCustomized = true;
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Matches the trimmed argument against each language's command argument, ignoring case,
		/// and returns the first match's numeric value, or -1 when none matches.
		/// </summary>
		private static int GetValueByCommandArgAttribute(string cmdArg)
		{
			foreach (GTCreoLangId lang in Enum.GetValues(typeof(GTCreoLangId)))
			{
				string s = lang.GetCreoLangCmdArg();
				if (string.Equals(s, cmdArg.Trim(), StringComparison.OrdinalIgnoreCase))
				{
					return (int)lang;
				}
			}

			return -1;
		}

		private UIElement InitCustomView()
		{
			UIElement view;

			if (GTGlobals.AppStatus.Contains(GTAppStates.Admin))
			{
				view = null;
			}
			else
			{
				// Waits only for Model, not AppViewModel, and blocks the calling thread for as
				// long as Model stays null.
				while (this.Model == null)
				{
					System.Threading.Thread.Sleep(10);
				}

				view = new GTCreoCustomizationUi(this.Model.AppViewModel);
			}

            return view;
		}

		private GTCreoInformation WaitForModel()
		{
			// Der UI-Thread ist zu diesem Zeitpunkt noch mit anderen Dingen beschäftigt und kann
			// den Wert für AppViewModel nicht setzen, daher blockieren wir ihn hier und warten
			while (this.Model?.AppViewModel == null)
			{
				System.Threading.Thread.Sleep(10);
			}

			// Each call resolves names again and replaces ProjectInfoUi with a new view.
			this.Model.AppViewModel.ResolveTkNames();

			this.ProjectInfoUi = new GTCreoInformation(this.Model.AppViewModel);

			return this.ProjectInfoUi;
		}

	}
}
