using System;
using System.Linq;
using Shared.ViewModel;

namespace GARDENOR.ViewModel
{
    /// <summary>
    /// The menu of the configuration analysis window: its pages.
    /// </summary>
    public class GTAnalyzeCreoMainViewModel : GTMenuViewModelBase
    {
        public GTAnalyzeCreoMainViewModel()
        {
            Menu.Add(new GTMenuItem
            {
                Label = global::Shared.i18n.GTLangUtil.GetTranslation("Analyze_Duplication"),
                LabelLangKey = "Analyze_Duplication",
                NavigationDestination = new Uri("Shared/DApp/Creo/Definitions/ConfigValidation/UI/GTConfigDuplication.xaml", UriKind.RelativeOrAbsolute)
            });
        }

        /// <summary>
        /// The menu entry of a page, null for a page that has none.
        /// </summary>
        public object GetItem(object uri) => uri == null ? null : Menu.FirstOrDefault(m => Equals(m.NavigationDestination, uri));

        public object GetOptionsItem(object uri) => null;
    }
}
