/*
 * Hamburger icon menu item carrying navigation target, language keys, caption, page and UI object.
 * It counts as navigation exactly when NavigationDestination is set. Plain auto-properties raise
 * no change notification.
 */
using System;
using System.Collections.Generic;
using Shared.ViewModel.MenuItem;

namespace Shared.ViewModel
{
    public class GTMenuIconItem : MahApps.Metro.Controls.HamburgerMenuIconItem, IGTMenuHasUi, IGTMenuItem
    {
        public bool IsNavigation => NavigationDestination != null;
        public string LabelLangKey { get; set; }
        public List<string> ListToShow { get; set; }
        public Uri NavigationDestination { get; set; }
        public string ToolTipLangKey { get; set; }
        public string Caption { get; set; } public object PageToOpen { get; set; }
        public object Ui { get; set; }
    }
}
