using System;
using System.Linq;
using Shared.ViewModel;

namespace GARDENOR.ViewModel
{
    /// <summary>
    /// The menu of the configuration analysis window: its pages, the start page first.
    /// </summary>
    public class GTAnalyzeCreoMainViewModel : GTMenuViewModelBase
    {
        public GTAnalyzeCreoMainViewModel()
        {
            AddPage("Analyze_Information", "JalleMexInformation.xaml");
            AddPage("Analyze_Compare", "GTConfigCompare.xaml");
            AddPage("Analyze_EnvSettings", "GTEnvSettingsAnalyze.xaml");
            AddPage("Analyze_Details", "JalleMexDetails.xaml");
            AddPage("Analyze_Duplication", "GTConfigDuplication.xaml");
        }

        private void AddPage(string labelLangKey, string page)
        {
            Menu.Add(new GTMenuItem
            {
                Label = global::Shared.i18n.GTLangUtil.GetTranslation(labelLangKey),
                LabelLangKey = labelLangKey,
                NavigationDestination = new Uri("Shared/DApp/Creo/Definitions/ConfigValidation/UI/" + page, UriKind.RelativeOrAbsolute)
            });
        }

        /// <summary>
        /// The menu entry of a page, null for a page that has none.
        /// </summary>
        public object GetItem(object uri) => uri == null ? null : Menu.FirstOrDefault(m => Equals(m.NavigationDestination, uri));

        public object GetOptionsItem(object uri) => null;
    }
}
