using System;
using System.Collections.ObjectModel;
using MahApps.Metro.Controls;
using PostSharp.Patterns.Model;
using Shared.ViewModel.MenuItem;

namespace Shared.ViewModel
{
    /// <summary>
    /// Holds the entries of the main window's side menu: the navigation entries, the option
    /// entries below them (settings, messages, user image), the configurator's tree of pages
    /// with their headings, and the jump list entries.
    /// </summary>
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public abstract class GTMenuViewModelBase : GTBindableBaseNoValidation
    {
        /// <summary>
        /// The navigation entries; GetItem finds the entry of a page by its NavigationDestination.
        /// </summary>
        public ObservableCollection<GTMenuItem> Menu { get; } = new ObservableCollection<GTMenuItem>();

        /// <summary>
        /// The option entries; the settings and messages entries are found by their Tag.
        /// </summary>
        public ObservableCollection<HamburgerMenuItem> OptionsMenu { get; } = new ObservableCollection<HamburgerMenuItem>();

        /// <summary>
        /// The configurator's pages in tree order: a translation key and the menu item of the
        /// page, or null for a heading.
        /// </summary>
        public ObservableCollection<Tuple<string, IGTMenuItem>> TreeViewItems { get; } = new ObservableCollection<Tuple<string, IGTMenuItem>>();

        /// <summary>
        /// Menu entries offered as jumps; the configurator clears them before it builds its tree.
        /// </summary>
        public ObservableCollection<IGTMenuItem> JumpLists { get; } = new ObservableCollection<IGTMenuItem>();
    }
}
