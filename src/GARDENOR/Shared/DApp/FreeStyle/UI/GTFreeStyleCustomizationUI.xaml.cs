/*
 * Code-behind for the FreeStyle customization view. It binds the shared view model as data context
 * and handles two events: it absorbs double-clicks on language items and broadcasts a request to
 * show app information.
 */
using System.Windows;
using System.Windows.Controls;
using GARDENOR.DApp.FreeStyle;
using GARDENOR.Shared.DApp.Generic.UI.Admin;
using AutoProjectApp.DApp;
using Shared.Util;
using Shared.Messages.Impl;
using Shared.Messages;

namespace GARDENOR.Shared.DApp.FreeStyle.UI
{
	/// <summary>
	/// Interaction logic for GTFreeStyleCustomizationUI.xaml
	/// </summary>
	public partial class GTFreeStyleCustomizationUI
	{
		public GTFreeStyleCustomizationUI(GTFreeStyleInfoViewModel model)
		{
			InitializeComponent();
			DataContext = model;
		}

		private void LangSelectable_OnMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			// Marking the event handled stops the double-click from bubbling up to parent
			// elements.
			e.Handled = true;
		}

		private void PrjInfo_Click(object sender, RoutedEventArgs e)
		{	
			// The request goes out through the messenger, so whichever subscriber handles
			// GTShowAppInformation reacts to it.
			GTMessenger.Send<GTShowAppInformation>(new GTShowAppInformation(true, 0));
			e.Handled = true;
		}
	}
}
