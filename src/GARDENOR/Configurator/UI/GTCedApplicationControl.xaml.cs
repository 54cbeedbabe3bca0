/*
 * Binds the view model passed in by the parent to this tab page and asks it to fetch data for the
 * page's id and access-group type, once while constructing and again on every database-loaded
 * message.
 */
using GARDENOR.Shared.DApp.CoCreate.UI;
using GARDENOR.Shared.UI.Generics;
using Shared.DB.Enums;
using Shared.Messages;
using Shared.Messages.Impl;

namespace GARDENOR.Configurator.UI
{
	/// <summary>
	/// Interaction logic for GTCedApplicationControl.xaml
	/// </summary>
	public partial class GTCedApplicationControl : GTUserControl
	{
		public GTCedApplicationControl(long id, GTAccessGroupType type, string name, GTCedViewModel model) :
			base(id, type)
		{
			InitializeComponent();

			DataContext = model;
			// The handler is registered before the first fetch, so a reload that arrives later
			// still refreshes the shared model.
			GTMessenger.Register<GTDatabaseLoaded>(this, FetchData);
			FetchData();
			NameBlock.Header = name;
		}

		private void FetchData(object recipient = null, GTDatabaseLoaded obj = null)
		{
			(DataContext as GTCedViewModel)?.FetchData(_id, _type);
		}
	}
}
