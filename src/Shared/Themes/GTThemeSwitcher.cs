using System;
using System.Linq;
using System.Windows;
using GARDENOR;
using Shared.AppStatus;

namespace Shared.Themes
{
    /// <summary>
    /// Switches between the light and the dark theme: two resource dictionaries (given by their
    /// URIs) of which one stands in the application's resources. The choice is kept in the
    /// setting "theme" ("LightTheme" or "DarkTheme").
    /// </summary>
    public class GTThemeSwitcher
    {
        public const string ConfigKey = "theme";

        private readonly ResourceDictionary _light;

        private readonly ResourceDictionary _dark;

        public GTThemeSwitcher(string lightThemeXml, string darkThemeXml)
        {
            _light = new ResourceDictionary { Source = new Uri(lightThemeXml, UriKind.RelativeOrAbsolute) };
            _dark = new ResourceDictionary { Source = new Uri(darkThemeXml, UriKind.RelativeOrAbsolute) };
        }

        public void LightTheme() => Apply(_light, "LightTheme");

        public void DarkTheme() => Apply(_dark, "DarkTheme");

        /// <summary>
        /// The theme kept in the settings, the light one when none is. The hotline works in the
        /// dark theme, which is not kept, so the user's choice stays.
        /// </summary>
        public void SetDefaultTheme()
        {
            if (GTGlobals.AppStatus.Contains(GTAppStates.Hotline))
            {
                Apply(_dark, null);
            }
            else if (GTAbstractGlobals.Config?.Get(ConfigKey, null) == "DarkTheme")
            {
                DarkTheme();
            }
            else
            {
                LightTheme();
            }
        }

        private void Apply(ResourceDictionary theme, string name)
        {
            var resources = Application.Current?.Resources;
            if (resources != null)
            {
                foreach (var old in resources.MergedDictionaries.Where(x => x == _light || x == _dark).ToList())
                {
                    resources.MergedDictionaries.Remove(old);
                }

                resources.MergedDictionaries.Add(theme);
            }

            if (name != null) GTAbstractGlobals.Config?.Set(ConfigKey, name);
        }
    }
}
