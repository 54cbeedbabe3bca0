/*
 * Code-behind for a page that lists project groupings beside a hosted JalleMexGroupingView, plus
 * static sort-key tables for project lists. The constructor subscribes to database-loaded and
 * sort-changed messages, sorts the grouping list by Pos then Name, forces a fresh selection of the
 * first entry and installs a new view in Datagrid. Selection handlers sync CurrentGrouping with
 * CurrentProjectGrouping and enable the create and delete buttons from edit mode. Creating a group
 * runs through a license-check callback and deleting one through a yes/no prompt. Each database
 * load refetches the view model and replaces the hosted view.
 */
using Shared.i18n;
using Shared.Messages;
using Shared.Messages.Impl;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Shared.DApp.Generic;
using Shared.DB.Model;
using Shared.Enums;
using GARDENOR.Shared.ViewModel;
using GARDENOR.ViewModel;
using CommunityToolkit.Mvvm.DependencyInjection;
using NLog;
using GARDENOR.Configurator.UI.Controls.Grouping;
using GARDENOR.Shared.ViewModel.Controls;
using MahApps.Metro.Controls.Dialogs;
using Shared.DB.DTO;
using MahApps.Metro.IconPacks;

namespace GARDENOR.Configurator.UI
{
    /// <summary>
    /// Shared sort keys for project collections: items compare by StarterGroupPos, then GroupPos,
    /// then SortPos, then DisplayName, then PrjName, each ascending, so a later key only matters
    /// when all earlier keys tie.
    /// </summary>
    public static class JalleMexSortingHelper
    {
        // ReSharper disable once MemberCanBePrivate.Global
        public static readonly SortDescription[] ProjectSortDescriptions =
        {
            new SortDescription("StarterGroupPos", ListSortDirection.Ascending),
            new SortDescription("GroupPos", ListSortDirection.Ascending),
            new SortDescription("SortPos", ListSortDirection.Ascending),
            new SortDescription("DisplayName", ListSortDirection.Ascending),
            new SortDescription("PrjName", ListSortDirection.Ascending)
        };

        // ReSharper disable once MemberCanBeInternal
        // ReSharper disable once MemberCanBePrivate.Global
        public static readonly string[] LiveSortDescriptions =
        {
            "StarterGroupPos",
            "GroupPos",
            "SortPos",
            "DisplayName",
            "PrjName"
        };

        // ReSharper disable once MemberCanBePrivate.Global
        public static readonly SortDescription[] PrjSortDescriptions =
        {
            new SortDescription("SortPos", ListSortDirection.Ascending),
            new SortDescription("DisplayName", ListSortDirection.Ascending),
            new SortDescription("PrjName", ListSortDirection.Ascending)
        };
    }

    /// <summary>
    ///     Interaction logic for GTGroupingUI.xaml
    /// </summary>
    public partial class GTGroupingUi : GTGenericBrowserPage
    {
        // ReSharper disable once InconsistentNaming    
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly JalleMexGroupingViewModel? _context;
        /// <summary>
        /// Two fixed entries, the custom and the automatic project grouping, filled once in the
        /// constructor with translated titles.
        /// </summary>
        private readonly GTGroupViewModel _allUserGroupTypes = new();

        /// <summary>
        /// Resolved from the Ioc container and may stay null, so handlers resolve it again before
        /// use.
        /// </summary>
        private GTEditModeViewModel? _editModel;
        /// <summary>
        /// Replaced by a new instance on every database load.
        /// </summary>
        private JalleMexGroupingView? _view;

        public GTGroupingUi()
        {
            this.InitializeComponent();

            // Each GTDatabaseLoaded message reaches FetchData, which refetches and rebuilds the
            // view.
            GTMessenger.Register<GTDatabaseLoaded>(this, this.FetchData);

            this.Init(this.HelpBrowser);
            this._editModel = Ioc.Default.GetService<GTEditModeViewModel>();

            this._allUserGroupTypes.Add(new JalleMexGroup(GTLangUtil.GetTranslation("Groups_CustomProjectGroup_Title"), 1, true, null, GTGroupType.ProjectGrouping));
            this._allUserGroupTypes.Add(new JalleMexGroup(GTLangUtil.GetTranslation("Groups_AutoProjectGroup_Title"), 1, true, null, GTGroupType.ProjectAutoGrouping));

            GTMessenger.Register<GTSortChangedMessage>(this, this.RefreshView);

            // Null when the grouping grid has no JalleMexGroupingViewModel as DataContext; every
            // handler then returns early or relies on the null-forgiving operator.
            this._context = this.ProjectGrouping.DataContext as JalleMexGroupingViewModel;
            // Sorting goes on the list's default view, so it applies wherever that view is shown;
            // equal Pos values fall back to Name, e.g. Pos 1 "B" and Pos 1 "A" list A first.
            var collectionView = (CollectionView)CollectionViewSource.GetDefaultView(this.ProjectGroupingList.ItemsSource);
            collectionView.SortDescriptions.Add(new SortDescription("Pos", ListSortDirection.Ascending));
            collectionView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            // Clearing the selection first makes the switch to index 0 raise SelectionChanged even
            // when index 0 was already selected.
            this.ProjectGroupingList.SelectedIndex = -1;
            this.ProjectGroupingList.SelectedIndex = 0;
            GTMessenger.Send(new GTReloadProjectGridMessage());

            this.ProjectGrouping.Visibility = Visibility.Visible;
            // A view is installed here too, before any database-loaded message has arrived.
            this._view = new JalleMexGroupingView();
            this.Datagrid.Content = this._view;
            this.Datagrid.Visibility = Visibility.Visible;
        }

        #region event handler
        /// <summary>
        /// Only reacts when a JalleMexGroup was added; an empty or foreign selection leaves the
        /// state untouched.
        /// </summary>
        private void ChangeGroup(object sender, SelectionChangedEventArgs e)
        {
            if (this._context == null)
            {
                return;
            }

            if (e.AddedItems.Count == 0)
            {
                return;
            }

            // ReSharper disable once PossibleUnintendedReferenceComparison
            if (e.AddedItems[0] is not JalleMexGroup)
            {
                return;
            }

            // Retry the lookup in case the service was missing when the constructor ran.
            if (this._editModel == null)
                this._editModel = Ioc.Default.GetService<GTEditModeViewModel>();

            this.CreateCustomProjectGroupBtn.IsEnabled = this._editModel!.IsEnabled;
            // Keeps the previous project grouping when there is one, otherwise takes the first
            // entry of ProjectGroups, which must then be set and not empty.
            this._context.CurrentGrouping = this._context.CurrentProjectGrouping ?? this._context.ProjectGroups![0];
            this._context.CurrentProjectGrouping = this._context.CurrentGrouping;
            // Only custom groupings can be deleted, and only while edit mode is enabled.
            this.CustomPrjGroupDeleteBtn.IsEnabled = this._context.CurrentGrouping is { GroupType: JalleMexGrouping.Custom } && this._editModel.IsEnabled;
            this._view?.GroupChanged();
        }

        /// <summary>
        /// Result callback of the license check; only an affirmative answer creates a new grouping.
        /// </summary>
        private void CheckAdvExt(MessageDialogResult ret)
        {
            if (ret != MessageDialogResult.Affirmative)
            {
                return;
            }

            var service = Ioc.Default.GetService<JalleMexGroupingViewModel>();
            service?.CreateNew();
            this.CustomPrjGroupDeleteBtn.IsEnabled = this._editModel!.IsEnabled;
            // Reloads the project grid so it reflects the newly created grouping.
            GTMessenger.Send(new GTReloadProjectGridMessage());
        }

        private void CreateCustomProjectGroup(object sender, RoutedEventArgs e)
        {
            GTGlobals.CheckAdvancedExtensions("Global_Lic_Warning", "Global_Lic_Warning_CustomGroup", this.CheckAdvExt);
        }

        private void DeleteCustomProjectGroup(object sender, RoutedEventArgs e)
        {
            // The grouping is captured before the prompt, so the callback deletes the grouping
            // that was current at click time even if the selection changes while the dialog is
            // open.
            var service = Ioc.Default.GetService<JalleMexGroupingViewModel>();
            var group = service?.CurrentGrouping;

            GTMessenger.Send(new GTAskUserMessage("Group_Delete_Ask", "Group_Delete_Text", null, group?.Name ?? string.Empty, MessageDialogStyle.AffirmativeAndNegative, ret =>
            {
                if (ret != MessageDialogResult.Affirmative)
                {
                    return;
                }

                // Deletes through the view model, then drops the entry from the list when its
                // source is an ObservableCollection of JalleMexGroupingDto.
                this._context!.OnDelete(group);
                (this.ProjectGroupingList.ItemsSource as ObservableCollection<JalleMexGroupingDto>)?.Remove(group!);
                // After deletion the first entry is selected; the delete button is switched off
                // when that entry is not custom and left unchanged otherwise.
                this.ProjectGroupingList.SelectedIndex = 0;
                if (this.ProjectGroupingList.SelectedItem is not JalleMexGroupingDto current)
                {
                    return;
                }

                if (current.GroupType != JalleMexGrouping.Custom)
                {
                    this.CustomPrjGroupDeleteBtn.IsEnabled = false;
                }
            }, GTAskUserMessage.YesNoDialogSettings));
        }

        private void Expander_OnCollapsed(object sender, RoutedEventArgs e)
        {
            // Collapsed, the browser column shrinks to a fixed 26-pixel strip.
            this.BrowserGrid.Width = new GridLength(26, GridUnitType.Pixel);
        }

        private void Expander_OnExpanded(object sender, RoutedEventArgs e)
        {
            // Expanded, it takes a 5-star share of the width, capped at 450 pixels.
            this.BrowserGrid.Width = new GridLength(5, GridUnitType.Star);
            this.BrowserGrid.MaxWidth = 450;
        }

        private void FetchData(object recipient, object obj)
        {
#pragma warning disable CA1416 //Validate platform compatibility
            // Refetch before recreating the view so the new JalleMexGroupingView is built from
            // fresh data.
            this._context!.FetchData();
#pragma warning restore CA1416 //Validate platform compatibility

            this._view = new JalleMexGroupingView();
            this.Datagrid.Content = this._view;
            this.Datagrid.Visibility = Visibility.Visible;

            // The grid reload follows the view swap so it targets the new view.
            GTMessenger.Send(new GTReloadProjectGridMessage());
        }

        private void OnAllGroupTypeFocused(object sender, MouseButtonEventArgs e)
        {
            if (sender is not ContentControl content)
            {
                return;
            }

            // Throws if the DataContext is not a JalleMexGroup.
            var group = (JalleMexGroup)content.DataContext;
            // Resets the list to its first grouping, reloads the grid, then filters the view by
            // the clicked group type.
            this.ProjectGroupingList.SelectedIndex = 0;
            GTMessenger.Send(new GTReloadProjectGridMessage());
            this._view?.DoFilter(group);
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            this.Dispose(true);
        }

        private void ProjectGroupingList_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this._context == null)
            {
                return;
            }

            this._view?.GroupChanged();

            this._editModel ??= Ioc.Default.GetService<GTEditModeViewModel>();

            // The null checks cover the event firing before the named buttons are assigned.
            if (this.CustomPrjGroupDeleteBtn != null)
                this.CustomPrjGroupDeleteBtn.IsEnabled = this._context.CurrentGrouping is { GroupType: JalleMexGrouping.Custom } && this._editModel!.IsEnabled;

            if (this.CreateCustomProjectGroupBtn != null)
                if (this._context.CurrentGrouping?.GroupType != null)
                    this.CreateCustomProjectGroupBtn.IsEnabled = this._editModel!.IsEnabled;
        }

        private void RefreshView(object recipient, GTSortChangedMessage obj)
        {
            this.RefreshView();
        }

        /// <summary>
        /// Re-applies the Pos and Name sort after a sort change, then writes each group's name and
        /// position to the debug log between separator lines.
        /// </summary>
        private void RefreshView()
        {
            var view = CollectionViewSource.GetDefaultView(this.ProjectGroupingList.ItemsSource);
            view.Refresh();
            Logger.Debug("-----------------------------------------------------------------------------------------------------------");
            // ReSharper disable once PossibleMultipleEnumeration
            foreach (var gtGroup in this.ProjectGroupingList.ItemsSource.Cast<object>().Select(o => o as JalleMexGroupingDto))
            {
                // ReSharper disable once PossibleMultipleEnumeration
                Logger.Debug("Group Key {0} Position {1}", gtGroup!.Name, gtGroup.Pos);
            }

            Logger.Debug("-----------------------------------------------------------------------------------------------------------");
        }
        #endregion
    }
}
