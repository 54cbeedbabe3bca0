/*
 * Shows Windchill settings through one of two generic view models. The first constructor is for
 * system environments and takes a header name, an access-group type and a help-page message. The
 * second is for a project, and its access-group type is fixed to Project. Both take the base id
 * from the view model. Fetching starts when the control loads and repeats on each database-loaded
 * message.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.Messaging;
using Database.Model.Templates.System;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.UI.Generics;
using GARDENOR.ViewModel;
using Shared.DB.Enums;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;
using Shared.ViewModel;

namespace GARDENOR.Configurator.UI
{
	/// <summary>
	/// Interaction logic for GTWindchillControl.xaml
	/// </summary>
	public partial class GTWindchillControl : GTUserControl
	{
		public GTWindchillControl(GTWindchillViewModel<IGTCreoSystemEnvs> viewmodel, string name,GTAccessGroupType type) : base(viewmodel._id, type)
		{
			InitializeComponent();
			DataContext = viewmodel;
			NameBox.Header = name;
			GTMessenger.Register<GTDatabaseLoaded>(this, FetchData);
			GTMessenger.Send(new GTHelpBrowseMessage("config_wt.html"));
		}
		
		/// <summary>
		/// Here the DataContext is assigned before InitializeComponent, and no header name or help
		/// message is set.
		/// </summary>
		public GTWindchillControl(GTWindchillViewModel<GTCreoProjectDto> viewmodel) : base(viewmodel._id, GTAccessGroupType.Project)
		{
			DataContext    = viewmodel;
			InitializeComponent();
			GTMessenger.Register<GTDatabaseLoaded>(this, FetchData);
		}

		/// <summary>
		/// The refetch goes through the dispatcher helper so that the view model's FetchData runs
		/// on the UI thread.
		/// </summary>
		private void FetchData(object recipient, GTDatabaseLoaded obj)
		{
			GTDispatcherHelper.CheckBeginInvokeOnUI(() => { (DataContext as IGTHasFetch)?.FetchData(); });
		}

		private void LoadGroup(object sender, SelectionChangedEventArgs e)
		{
		}

		private void ShowGroupSelection(IEnumerable<string> items)
		{
		}

		/// <summary>
		/// The view model is reached only through IGTHasFetch, so a DataContext that does not
		/// implement it is skipped.
		/// </summary>
		private void GTWindchillControl_OnLoaded(object sender, RoutedEventArgs e)
		{
			(DataContext as IGTHasFetch)?.FetchData();
		}
	}
}
