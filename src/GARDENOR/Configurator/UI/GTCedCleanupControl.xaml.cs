/*
 * Binds the view model passed in by the parent to the cleanup tab page and asks it to fetch data
 * for this id and type, both when constructed and on each database-loaded message. Button clicks
 * and text-box edits turn the sender's Tag into an integer key. That key is passed to the model's
 * delete or save call.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using GARDENOR.Shared.DApp.CoCreate.UI;
using GARDENOR.Shared.UI.Generics;
using Shared.DB.Enums;
using Shared.Extensions;
using Shared.Messages;
using Shared.Messages.Impl;

namespace GARDENOR.Configurator.UI
{
	/// <summary>
	/// Interaction logic for GTCedCleanupControl.xaml
	/// </summary>
	public partial class GTCedCleanupControl : GTUserControl
	{
		public GTCedCleanupControl(long id, GTAccessGroupType type, string name, GTCedViewModel model) :
			base(id, type)
		{
			InitializeComponent();

			DataContext = model;
			GTMessenger.Register<GTDatabaseLoaded>(this, FetchData);
			FetchData();
			NameBlock.Header = name;
		}

		private void DeleteDelFiles(object sender, RoutedEventArgs e)
		{
			// If Tag is null, the ?. chain yields null, and null == false is false, so the click
			// is ignored. Only a non-empty Tag reaches int.Parse and OnDelete.
			if (sender is Button button && button.Tag?.ToString().IsEmpty() == false)
				(DataContext as GTCedViewModel)?.OnDelete(int.Parse(button.Tag.ToString()));
		}

		private void FetchData(object recipient = null, GTDatabaseLoaded obj = null)
		{
			(DataContext as GTCedViewModel)?.FetchData(_id, _type);
		}

		private void LoadGroup(object sender, SelectionChangedEventArgs e)
		{
		}

		private void SaveDelFiles(object sender, RoutedEventArgs e)
		{
			// The != false test returns early both when Tag is null (the chain yields null) and
			// when Tag is empty. With the empty-Text check, only a filled box that has a tag
			// reaches OnSave.
			if (!(sender is TextBox textBox) || textBox.Text.IsEmpty() || textBox.Tag?.ToString().IsEmpty() != false)
				return;

			(DataContext as GTCedViewModel)?.OnSave(int.Parse(textBox.Tag.ToString()));
		}

		private void ShowGroupSelection(IEnumerable<string> items)
		{
		}
	}
}
