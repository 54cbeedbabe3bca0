/*
 * Specializes the generic network view model with its tooltip type, setting a translated title
 * when a tooltip is set.
 */
using CommunityToolkit.Mvvm.Input;
using MahApps.Metro.IconPacks;
using PostSharp.Patterns.Model;
using Shared.i18n;

namespace GARDENOR.ViewModel
{
    [NotifyPropertyChanged(
        ExcludeExplicitProperties = true
    )]
    public class GTNetworkViewModel : GTAbstractNetworkViewModel<GTNetworkToolTipViewModel>
    {
        protected override void SetTooltip(long id)
        {
            // The id is ignored, so every id yields the same translated title.
            Title = GTLangUtil.GetTranslation("Network_Connection_TitleStools");
        }
    }
}
