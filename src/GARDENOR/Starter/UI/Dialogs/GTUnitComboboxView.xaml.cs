/*
 * Wraps one level's unit combobox. It fetches the model's items, indents by marginLeft, and
 * collapses itself when there are no items or when a single item has children.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GARDENOR.Shared;
using Shared.Threading;
using Action = System.Action;

namespace GARDENOR.Starter.UI.Dialogs
{
	public partial class GTUnitComboboxView
	{
		public GTUnitComboboxView(GTComboboxUnitsViewModel model, int marginLeft)
		{
			InitializeComponent();
			DataContext = model;
			Margin = new Thickness(marginLeft, 0,0,20);
			model.Fetch();
			Visibility=model.Items.Count switch{
				0 => Visibility.Collapsed,
				1 => model.CurrentItem.Unit.GetChildren( model.Items[0].IntId ).Any() ? Visibility.Collapsed : Visibility.Visible,
				_ => Visibility.Visible
			};
		}
	}
}
