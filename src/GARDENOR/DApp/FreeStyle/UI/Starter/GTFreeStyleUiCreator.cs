/*
 * Builds the FreeStyle admin view by putting a project-specific admin control inside the generic
 * admin container. The base creator gets the shared view model and the customization and
 * information views as type parameters.
 */
using GARDENOR.Shared.DApp.Generic.UI;
using GARDENOR.Shared.DApp.Generic.UI.Admin;
using System.Windows;
using GARDENOR.Shared.DApp.FreeStyle.UI;
using AutoProjectApp.DApp;

namespace GARDENOR.DApp.FreeStyle.UI.Starter
{
	public class GTFreeStyleUiCreator : GTGenericAppUiCreator<GTFreeStyleCustomizationUI, GTFreeStyleInformation, GTFreeStyleInfoViewModel>
	{
		public GTFreeStyleUiCreator(GTFreeStyleInfoViewModel model) : base(model)
		{
		}
		protected override UIElement CreateAdminUi()
		{
			var adminControl = new GTGenericAdminControl();
			// The project id is read through the view model's Prj.Prj chain.
			var fsAdminUi = new GTFreeStyleProjectAdminUi(Model.Prj.Prj.IntId);
			adminControl.AddToContent(fsAdminUi);

			return adminControl;
		}
	}
}
