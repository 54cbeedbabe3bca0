/*
 * Defines the free-style project type on top of the generic project base. It supplies the project
 * kind, the default grouping and the view model wiring, and it loads custom group positions from
 * the database by project id and kind. On construction it saves the executable's associated icon
 * as a PNG under the config folder and keeps that path as the image. If there is no icon or any
 * step fails, it uses a bundled resource path instead.
 */
using System.Drawing;
using Database.Model.Templates.System;
using GARDENOR.DApp.FreeStyle.UI.Starter;
using GARDENOR.Shared.DApp.FreeStyle.UI;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.Project;
using GARDENOR.Shared.DB;
using Newtonsoft.Json;
using PostSharp.Patterns.Model;
using Shared.DB.Model;
using Shared.Enums;
using Shared.Util;
using static Shared.GTAbstractGlobals;

namespace GARDENOR.Core.DApp.FreeStyle
{
	[NotifyPropertyChanged(ExcludeExplicitProperties = true)]
	public sealed class GTFreeStyleProject : GTGenericProject<GTFreeStyleProjectDto, GTFreeStyleApp, IGTFreestyleSystemEnvs, GTFreeStyleViewModelHandler, GTFreeStyleUiCreator, AutoProjectApp.DApp.GTFreeStyleLicenseContext>
	{
		public GTFreeStyleProject(GTFreeStyleApp app, GTFreeStyleProjectDto prj, IGTFreestyleSystemEnvs sysEnv, AutoProjectApp.DApp.GTFreeStyleLicenseContext licenseContext) : base(app, prj, sysEnv, licenseContext)
		{
			// This runs after the base constructor, because ExtractImage reads Id and App, which
			// the base sets up.
			Img = ExtractImage();
		}

		public override JalleMexType ProjectType => JalleMexType.FreeStyle;

		public override void CreateViewModel(GTFreeStyleApp app)
		{
			// The ??= operator keeps an existing handler and view model, so calling this again
			// replaces neither.
			Model ??= app.ViewModelHandler;

			Model.AppViewModel ??= new GTFreeStyleInfoViewModel(this, app);
		}

		#region Global Access

		public override JalleMexGrouping GetDefaultGrouping()
		{
			return JalleMexGrouping.Apps;
		}

		#endregion Global Access

		#region Grouping + Filtering 

		public override void RefreshCustomGroups()
		{
			// Clearing first leaves the map holding only the groups the database returns now.
			GroupPosHolder.Clear();
			var groupsForApp = GTDataBase.GetInstance().GetGroupsForGrouping(Id, ProjectType);
			foreach (var myGrp in groupsForApp)
			{
				GroupPosHolder.Add(myGrp.CpgId, myGrp.Pos);
			}
		}

		#endregion Grouping + Filtering 

		#region Settings

		public static string ResolveElrotraEnvSetting(string setting, GTFreeStyleProject prj)
		{
			return prj.App.ResolveSetting(setting);
		}
		#endregion Settings

		#region Validation

		public override void ReValidateModel(bool fullValidation)
		{
		}

		#endregion Validation

		private string ExtractImage()
		{
			string path;
			try
			{
				// The subfolder is "Configurator" when the "gardenor:admin" argument is present
				// and "Starter" otherwise, and the file is named after the project Id.
				path = System.IO.Path.Combine(GTAppUtil.GetConfigFolder(null), GTAppUtil.GetAppSystem(), CmdArgs.ContainsKey("gardenor:admin") ? "Configurator" : "Starter", $"{Id}.png");
				var myIcon = Icon.ExtractAssociatedIcon(App.GetExecutionFile());
				if (myIcon == null)
					return "Resources/FreeStyle.png";
				using var myImage = myIcon.ToBitmap();
				myImage.Save(path, System.Drawing.Imaging.ImageFormat.Png);
				return path;
			}
			catch
			{
				return "Resources/FreeStyle.png";
			}
		}
	}
}
