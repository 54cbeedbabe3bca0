/*
 * Hosts the role-rights detail view, which keeps no data itself: FetchData hands the group id to
 * the shared GTRoleRightViewModel, always on the UI thread.
 */
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.DependencyInjection;
using GARDENOR.Shared.UI.Generics;
using GARDENOR.ViewModel;
using Microsoft.Extensions.DependencyInjection;
using Shared.DB.Enums;
using Shared.Threading;

namespace GARDENOR.Configurator.UI.Controls
{
	/// <summary>
	/// Interaction logic for GTUserRightsDetail.xaml
	/// </summary>
	public partial class GTUserRightsDetail : GTUserControl
	{
		public GTUserRightsDetail() : base(0, GTAccessGroupType.Standard)
		{
			InitializeComponent();
		}

		public void FetchData(long currentGroupIntId)
		{
			GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
			{
				var vm = Ioc.Default.GetService<GTRoleRightViewModel>();
				vm?.Fetch(currentGroupIntId);
			});
		}
	}
}
