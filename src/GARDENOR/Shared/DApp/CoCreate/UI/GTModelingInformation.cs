/*
 * Shows a modeling project's information, licence and saved-UI tabs, bound to a
 * GTModelingViewModel. The constructor fills the licence and UI content, hides tabs according to
 * user rights and an empty user directory, then picks the selected tab. It uses an index
 * remembered per project by an IoC-resolved helper, or else the first visible tab. Double-clicking
 * a text block turns its Tag and Text into a folder path and opens it if the folder exists.
 */
#region

using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommunityToolkit.Mvvm.DependencyInjection;
using CreoApp.DApp.Creo.UI.Starter.Helper;
using GARDENOR.Core.DApp.CoCreate;
using GARDENOR.Shared.DApp.CoCreate.UI.Starter;
using NLog;
using Shared.DApp.Generic;
using Shared.Extensions;
using Shared.Util;

#endregion

namespace GARDENOR.Shared.DApp.CoCreate.UI
{
	/// <summary>
	///     Interaction logic for GTModelingInformation.xaml
	/// </summary>
	public partial class GTModelingInformation : UserControl
	{
		private readonly GTModelingViewModel                   _model;
		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

		#region Constructors

		public GTModelingInformation(GTModelingViewModel model)
		{
			InitializeComponent();
			_model = model;
			DataContext = model;

			LicenseContent.Content = new GTCedLicenseContent(model);
			UiContent.Content      = new GTSaveRestoreModelingUserUi(new GTModelingUserFolder(model.UserDir));
			// Both this check and the rights check below can collapse UiTab; neither ever makes a
			// tab visible again.
			if (model.UserDir.IsEmpty()) UiTab.Visibility      = Visibility.Collapsed;
			if (!GTGlobals.UserRights.CanSeeLicenses) LicTab.Visibility          = Visibility.Collapsed;
			if (!GTGlobals.UserRights.CanSeeProjectInformation) InfoTab.Visibility = Visibility.Collapsed;
			if (!GTGlobals.UserRights.CanSeeUserCustomUi) UiTab.Visibility   = Visibility.Collapsed;


			var tabHelper = Ioc.Default.GetService<GTSelectedInfoHelper>();
			// If the project reference has no live target, SelectedIndex keeps whatever value the
			// model already had.
			if (!model.Prj.TryGetTarget(out GTModelingProject prj)) return;
			// A null helper, or one without this project, falls back to the first visible tab.
			if (tabHelper?.ContainsKey((IGTGenericProject)prj) ?? false) model.SelectedIndex =  tabHelper[(IGTGenericProject)prj];
			else SelectFirstVisibleTab(model);
		}

		/// <summary>
		/// Indexes 0, 1 and 2 match Info, Lic and Ui in that order; with none visible,
		/// SelectedIndex is left unchanged.
		/// </summary>
		private void SelectFirstVisibleTab(GTModelingViewModel model)
		{
			if (InfoTab.Visibility == Visibility.Visible)
			{
				model.SelectedIndex = 0;
				return;
			}

			if (LicTab.Visibility == Visibility.Visible)
			{
				model.SelectedIndex = 1;
				return;
			}

			if (UiTab.Visibility == Visibility.Visible) model.SelectedIndex = 2;
		}

		#endregion

		private void OpenFolder(object sender, MouseButtonEventArgs e)
		{
			if (e.ClickCount != 2) return;
			var senderTextBlock = sender as TextBlock;
			if (senderTextBlock == null) return;
			_model.Prj.TryGetTarget(out GTModelingProject project);
			if (project == null) return;
			try
			{
				// "data" and "apps" append Text to a base folder; any other Tag treats Text as an
				// app setting to resolve.
				var path = senderTextBlock.Tag.ToString() switch
				           {
					           "project" => GTAppUtil.GetProjectFolder(senderTextBlock.Text, "elements_direct"),
					           "data"    => Path.Combine(GTAppUtil.GetDataFolder("elements_direct"), senderTextBlock.Text),
					           "apps"    => Path.Combine(GTAppUtil.GetAppsFolder("elements_direct"), senderTextBlock.Text),
					           _         => project.App.ResolveSetting(senderTextBlock.Text),
				           };

				// A missing folder returns quietly, without logging.
				if (!Directory.Exists(path)) return;
				Process.Start(path ?? "");
			}
			catch (Exception exception)
			{
				Logger.Error("Could not open folder. Error: {0}", exception);
			}
		}
	}
}
