/*
 * Hamburger icon menu item for drop-down use, without a UI object. It counts as navigation exactly
 * when NavigationDestination is set.
 */
using System;
using System.Collections.Generic;
using Shared.ViewModel.MenuItem;

namespace Shared.ViewModel
{
    public class GTMenuIconItemDropDown : MahApps.Metro.Controls.HamburgerMenuIconItem, IGTMenuItem
    {
        public bool IsNavigation => NavigationDestination != null;
        public string LabelLangKey { get; set; }
        public List<string> ListToShow { get; set; }
        public Uri NavigationDestination { get; set; }
        public string ToolTipLangKey { get; set; }
        public string Caption { get; set; } public object PageToOpen { get; set; }
    }
}
