/*
 * Binds the view model passed in by the parent to the write tab page, sets its header to the given
 * name, and asks the model to fetch for this id and type at construction and on every
 * database-loaded message.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using GARDENOR.Shared.DApp.CoCreate.UI;
using GARDENOR.Shared.UI.Generics;
using Shared.DB.Enums;
using Shared.Messages;
using Shared.Messages.Impl;

namespace GARDENOR.Configurator.UI
{
	/// <summary>
	/// Interaction logic for GTCedWriteControl.xaml
	/// </summary>
	public partial class GTCedWriteControl : GTUserControl
	{
		public GTCedWriteControl(long id, GTAccessGroupType type, string name, GTCedViewModel model) : base(id, type)
		{
			InitializeComponent();

			DataContext = model;
			GTMessenger.Register<GTDatabaseLoaded>(this, FetchData);
			FetchData();
			NameBlock.Header = name;
		}

		/// <summary>
		/// Casting with as and ?. means a DataContext that is not a GTCedViewModel skips the fetch
		/// instead of throwing.
		/// </summary>
		private void FetchData(object recipient = null, GTDatabaseLoaded obj = null)
		{
			(DataContext as GTCedViewModel)?.FetchData(_id, _type);
		}

		private void LoadGroup(object sender, SelectionChangedEventArgs e)
		{
		}

		private void ShowGroupSelection(IEnumerable<string> items)
		{
		}
	}
}
