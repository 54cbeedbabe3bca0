/*
 * Plain icon menu item with navigation and language-key properties; GTBadgedStandardMenuItem adds
 * badge data on top of it.
 */
using System;
using Shared.ViewModel.MenuItem;

namespace Shared.ViewModel
{
    public class GTStandardMenuItem : MahApps.Metro.Controls.HamburgerMenuIconItem, IGTMenuItem
    {
        public bool IsNavigation => NavigationDestination != null;
        public string LabelLangKey { get; set; }
        public Uri NavigationDestination { get; set; }
        public string ToolTipLangKey { get; set; }
        public string Caption { get; set; } public object PageToOpen { get; set; }
    }
}
