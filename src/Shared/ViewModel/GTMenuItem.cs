/*
 * Menu item type used by AnalyzeMainWindow through its MenuItem alias: items with a
 * NavigationDestination navigate the frame, and items without one run their Command. The two
 * visibility properties are fixed for templates.
 */
using System;
using Shared.ViewModel.MenuItem;

namespace Shared.ViewModel
{
    public class GTMenuItem : MahApps.Metro.Controls.HamburgerMenuIconItem, IGTMenuItem
    {
        public bool IsNavigation => NavigationDestination != null;
        public string LabelLangKey { get; set; }
        public Uri NavigationDestination { get; set; }
        public string ToolTipLangKey { get; set; }
        public string Caption { get; set; } public object PageToOpen { get; set; }

        /// <summary>
        /// Always Visible, so templates bound here always show the fallback icon.
        /// </summary>
        public System.Windows.Visibility VisibilityBackupIcon
        {
            get => System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Always Collapsed, so the image part of a template stays hidden for this item type.
        /// </summary>
        public System.Windows.Visibility VisibilityImage
        {
            get => System.Windows.Visibility.Collapsed;
        }
    }
}
