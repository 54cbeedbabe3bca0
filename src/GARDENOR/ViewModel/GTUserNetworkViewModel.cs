/*
 * A network view model for users, using the user tooltip view model type.
 */
using GARDENOR.Shared.DB;

using Shared.DB.DTO;
using PostSharp.Patterns.Model;

namespace GARDENOR.ViewModel;

[NotifyPropertyChanged]
public class GTUserNetworkViewModel : GTAbstractNetworkViewModel<GTUserNetworkToolTipViewModel>
{
	/// <summary>
	/// Empty body: setting a tooltip for an id does nothing here.
	/// </summary>
	protected override void SetTooltip(long id)
	{
	}
}
