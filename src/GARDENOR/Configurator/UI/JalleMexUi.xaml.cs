/*
 * Browses projects grouped by CAD application and shows the configuration area of the selected
 * one. A group list fixes which projects GTFilteredProjects loads into JalleMexList, and the
 * selected list item fills GtConfigArea. Copy and delete pick the database class from the
 * project's runtime type, then send JalleMexChangedMessage, whose handler reloads the list.
 * _currentSelectedProject, _selectedGroup and _sortIsInit are shared by these handlers and decide
 * what each reload shows. Unloading unregisters the messages and disposes the project source.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Messaging.Messages;
using GARDENOR.Shared.DApp;
using GARDENOR.Shared.ViewModel;
using GARDENOR.ViewModel;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using GARDENOR.Core;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.UI;
using Shared.DApp.Generic;
using Shared.DB.DTO;
using Shared.Enums;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;
using GARDENOR.Core.DApp.Creo;

namespace GARDENOR.Configurator.UI
{
    public partial class JalleMexUi : GTGenericBrowserPage
    {
        #region Fields

        /// <summary>
        /// Null until a project is loaded or selected; copy and delete do nothing while it is
        /// null.
        /// </summary>
        IGTGenericProject _currentSelectedProject;

        /// <summary>
        /// Group name passed to GetProjectsForGroup; set to the first group in the constructor and
        /// to an empty string when the group list loses its selection.
        /// </summary>
        private string _selectedGroup;

        /// <summary>
        /// Group collection bound to GtGroups; its default view sorts by Pos, then Name, so display
        /// order follows the position numbers rather than the order groups are added.
        /// </summary>
        private readonly GTGroupViewModel _groups = new GTGroupViewModel();

        /// <summary>
        /// False until the first LoadProjects has installed the sort descriptions; after that,
        /// loads only refresh the view.
        /// </summary>
        private bool _sortIsInit;

        #endregion

        public JalleMexUi()
        {
            InitializeComponent();
            Init( HelpBrowser );

            // A project change message reloads the list, and a sort change message only refreshes
            // it; both are unregistered on unload.
            GTMessenger.Register<JalleMexChangedMessage>( this, LoadProjects );
            GTMessenger.Register<GTSortChangedMessage>( this, RefreshView );
            
            GtGroups.ItemsSource = _groups;

            // One GTFilteredProjects instance, built on the registry from the service container,
            // is shared by the grid and the filter box so both work on the same project set.
            var nds = new GTFilteredProjects(Ioc.Default.GetService<JalleMexRegistry>());
            JalleMexGrid.DataContext = nds;
            FilterBox.DataContext = nds;

            var cv = (CollectionView)CollectionViewSource.GetDefaultView( GtGroups.ItemsSource );
            cv.SortDescriptions.Add( new SortDescription( "Pos", ListSortDirection.Ascending ) );
            cv.SortDescriptions.Add( new SortDescription( "Name", ListSortDirection.Ascending ) );

            // One group per Creo app id, using the enum's integer value as its sort position.
            foreach ( Api.Enums.ELROTRA.GTCreoAppId item in Enum.GetValues( typeof( Api.Enums.ELROTRA.GTCreoAppId ) ) )
            {
                _groups.Add( new JalleMexGroup( item.GetStringAttribute(), (int)item, true, item.GetProjectCreator(), GTGroupType.Project ) );
            }

            // Fixed positions 10, 12 and 14 slot these groups between the Creo ids and the AutoCAD
            // ids.
            _groups.Add( new JalleMexGroup( "Creo Elements/Direct Modeling", 10, true, new Core.DApp.CoCreate.GTModelingProjectCreator(), GTGroupType.Project ) );
            _groups.Add( new JalleMexGroup( "SolidWorks", 12, true, new Core.DApp.SolidWorks.GTSolidWorksProjectCreator(), GTGroupType.Project ) );
            _groups.Add( new JalleMexGroup( "Inventor", 14, true, new Core.DApp.Inventor.GTInventorProjectCreator(), GTGroupType.Project ) );
            foreach ( App_AutoCad.DApp.AutoCad.Enums.GTAutoCadAppId item in Enum.GetValues( typeof( App_AutoCad.DApp.AutoCad.Enums.GTAutoCadAppId ) ) )
            {
                // AutoCAD positions are offset by 16, so enum value 0 gives 16 and value 2 gives
                // 18; a value of 4 would give 20 and tie with Apps, leaving the name to decide the
                // order.
                _groups.Add( new JalleMexGroup( item.GetStringAttribute(), (int)(16 + (int)item), true, new Core.DApp.AutoCad.GTAutoCadProjectCreator(), GTGroupType.Project ) );
            }
            _groups.Add( new JalleMexGroup( "Apps", 20, true, new Shared.DApp.FreeStyle.GTFreeStyleProjectCreator(), GTGroupType.Project ) );

            
            // Index 0 is the first group in the sorted view, that is, the one with the lowest Pos.
            if ( GtGroups.Items.Count > 0 )
            {
                GtGroups.SelectedIndex = 0;
                _selectedGroup = ( (JalleMexGroup)GtGroups.SelectedItem ).Name;
            }
        }

        #region Methods

        /// <summary>
        /// Re-reads the selected project from the database that matches its type and hands it to
        /// the selected group's Creator.Copy; anything not matched by the first five type tests is
        /// treated as a free-style project. With no group selected, the copy result is null.
        /// </summary>
        private void CopyProjectAction( object sender, RoutedEventArgs e )
        {
            if ( _currentSelectedProject == null ) return;
            var group = GtGroups.SelectedItem as JalleMexGroup;
            var newProject =
                _currentSelectedProject is GTCreoProject ? @group?.Creator.Copy( new CreoApp.Database.GTCreoDatabase().GetProjectById( _currentSelectedProject.GetKey() ) ) :
                _currentSelectedProject is Core.DApp.CoCreate.GTModelingProject ? @group?.Creator.Copy( new App_CED.Database.GTCedDatabase().GetProjectById( _currentSelectedProject.GetKey() ) ) :
                _currentSelectedProject is Core.DApp.SolidWorks.GTSolidWorksProject ? @group?.Creator.Copy( new Database.Model.Templates.System.GTSolidWorksDatabase().GetProjectById( _currentSelectedProject.GetKey() ) ) :
                _currentSelectedProject is Core.DApp.Inventor.GTInventorProject ? @group?.Creator.Copy( new Database.Model.Templates.System.GTInventorDatabase().GetProjectById( _currentSelectedProject.GetKey() ) ) :
                _currentSelectedProject is Core.DApp.AutoCad.GTAutoCadProject ? @group?.Creator.Copy( new Database.Model.Templates.System.GTAutoCadDatabase().GetProjectById( _currentSelectedProject.GetKey() ) ) :
                @group?.Creator.Copy( GTDataBase.GetInstance().GetFreeStyleProjectById( _currentSelectedProject.GetKey() ) );

            // reload the list and set the copied item as selected
            GTMessenger.Send( new JalleMexChangedMessage() );

            // Set after the change message so the reload it triggers does not replace the copy as
            // the selection.
            _currentSelectedProject = newProject;
            JalleMexList.SelectedItem = newProject;
        }

        /// <summary>
        /// Does nothing when no group is selected; otherwise the group's creator builds the new
        /// project for that group.
        /// </summary>
        private void CreateNewProjectAction( object sender, RoutedEventArgs e )
        {
            var selectedGroup = GtGroups.SelectedItem as JalleMexGroup;
            selectedGroup?.Creator.CreateNew( selectedGroup );
        }

        /// <summary>
        /// Deletion runs only after the user confirms. The callback reads _currentSelectedProject
        /// when it runs, not when the dialog opens, deletes the project from the database for its
        /// type and removes it from the registry.
        /// </summary>
        private void DeleteProjectAction( object sender, RoutedEventArgs e )
        {
            if ( _currentSelectedProject == null ) return;
            GTMessenger.Send( new GTAskUserMessage( "Delete_Project", "Delete_Project_Permanent", null, _currentSelectedProject.DisplayName,
                MessageDialogStyle.AffirmativeAndNegative, ret =>
                {
                    if ( ret == MessageDialogResult.Affirmative )
                    {
                        // Checks the types in the same order as the copy action, with free-style
                        // projects as the fallback.
                        switch ( _currentSelectedProject )
                        {
                            case GTCreoProject _:
                                new CreoApp.Database.GTCreoDatabase().DeleteProjectById( _currentSelectedProject.GetKey() );
                                Ioc.Default.GetService<JalleMexRegistry>()?.RemoveId( _currentSelectedProject );
                                break;
                            case Core.DApp.CoCreate.GTModelingProject _:
                                new App_CED.Database.GTCedDatabase().DeleteProjectById( _currentSelectedProject.GetKey() );
                                Ioc.Default.GetService<JalleMexRegistry>()?.RemoveId( _currentSelectedProject );
                                break;
                            case Core.DApp.SolidWorks.GTSolidWorksProject _:
                                new Database.Model.Templates.System.GTSolidWorksDatabase().DeleteProjectById( _currentSelectedProject.GetKey() );
                                Ioc.Default.GetService<JalleMexRegistry>()?.RemoveId( _currentSelectedProject );
                                break;
                            case Core.DApp.Inventor.GTInventorProject _:
                                new Database.Model.Templates.System.GTInventorDatabase().DeleteProjectById( _currentSelectedProject.GetKey() );
                                Ioc.Default.GetService<JalleMexRegistry>()?.RemoveId( _currentSelectedProject );
                                break;
                            case Core.DApp.AutoCad.GTAutoCadProject _:
                                new Database.Model.Templates.System.GTAutoCadDatabase().DeleteProjectById( _currentSelectedProject.GetKey() );
                                Ioc.Default.GetService<JalleMexRegistry>()?.RemoveId( _currentSelectedProject );
                                break;
                            default:
                                GTDataBase.GetInstance().DeleteFreeStyleProjectById( _currentSelectedProject.GetKey() );
                                Ioc.Default.GetService<JalleMexRegistry>()?.RemoveId( _currentSelectedProject );
                                break;
                        }

                        // Sent only after a confirmed delete, so the list reloads without the
                        // removed project.
                        GTMessenger.Send( new JalleMexChangedMessage() );
                    }
                }, GTAskUserMessage.OkCancelDialogSettings ) );
        }

        private void Expander_OnCollapsed( object sender, RoutedEventArgs e )
        {
            // A collapsed expander leaves a fixed 26-pixel strip.
            BrowserGrid.Width = new GridLength(26);
        }

        private void Expander_OnExpanded( object sender, RoutedEventArgs e )
        {
            // When expanded, the column takes a 5-star share of the width, capped at 450 pixels.
            BrowserGrid.Width = new GridLength(5, GridUnitType.Star);
            BrowserGrid.MaxWidth = 450;
        }

        private void JalleMexUi_OnUnloaded( object sender, RoutedEventArgs e )
        {
            // Runs on the UI thread. After this, change and sort messages no longer reach the
            // page, and the shared project source is disposed.
            GTDispatcherHelper.CheckBeginInvokeOnUI( () =>
            {
                GTMessenger.Unregister<JalleMexChangedMessage>( this );
                GTMessenger.Unregister<GTSortChangedMessage>( this );

                // Clear projects
                ( JalleMexList.DataContext as GTFilteredProjects )?.Dispose();

                Dispose( true );
            } );
        }

        private void LoadProjectData()
        {
            // A null project clears the configuration area.
            GtConfigArea.Content = _currentSelectedProject?.ConfigArea;
        }

        private void LoadProjects( object recipient, JalleMexChangedMessage obj )
        {
            LoadProjects();
            RefreshView();
        }

        /// <summary>
        /// Clears the configuration area, reloads the projects of _selectedGroup, rebinds the list
        /// and makes its selected item current. On the first call it installs the sort
        /// descriptions; later calls only refresh the existing view.
        /// </summary>
        private void LoadProjects()
        {
            // Clear view
            GtConfigArea.Content = null;

            // Get projects associated w/ group
            ( JalleMexList.DataContext as GTFilteredProjects )?.GetProjectsForGroup( _selectedGroup, false );

            // Bind items source to altered projects
            JalleMexList.ItemsSource = (JalleMexList.DataContext as GTFilteredProjects)?.AllProjects;

            // Make sure an item is selected
            if ( JalleMexList.SelectedIndex == -1 ) JalleMexList.SelectedIndex = 0;

            // If there are no projects, job is done
            if ( JalleMexList.ItemsSource == null ) return;
            
            // Takes whatever item the list now selects, which may differ from the previous current
            // project after a reload.
            _currentSelectedProject = (IGTGenericProject)JalleMexList.SelectedItem;
            LoadProjectData();

            // Setup descriptions if first time being called
            if ( _sortIsInit )
            {
                // Make sure the list reloads
                CollectionViewSource.GetDefaultView( JalleMexList.ItemsSource ).Refresh();
                return;
            }

            // Existing descriptions are cleared first, so the view sorts only by the helper's
            // descriptions.
            IEnumerable<SortDescription> desc = JalleMexSortingHelper.PrjSortDescriptions;
            var cv = (CollectionView)CollectionViewSource.GetDefaultView( JalleMexList.ItemsSource );
            cv.SortDescriptions.Clear();
            foreach ( var item in desc )
            {
                cv.SortDescriptions.Add( item );
            }
            _sortIsInit = true;

            RefreshView();
        }

        private void OnGroupFocused( object sender, SelectionChangedEventArgs e )
        {
            // Switching group clears the shown configuration and loads that group's projects; a
            // missing selection yields an empty group name.
            GTDispatcherHelper.CheckBeginInvokeOnUI( () =>
            {
                // Grab the header value
                _selectedGroup = ( GtGroups.SelectedItem as JalleMexGroup )?.Name ?? "";
                
                // Clear view
                GtConfigArea.Content = null;

                LoadProjects();
                RefreshView();
            } );
        }

        private void OnProjectSelectionChanged( object sender, SelectionChangedEventArgs e )
        {
            GTDispatcherHelper.CheckBeginInvokeOnUI( () =>
            {
                // When the old selection is removed and nothing new is added, as can happen when
                // the list is rebuilt, this tries to find the current project in the new items by
                // key and reselect it instead of dropping it.
                if ( _currentSelectedProject != null && e.AddedItems.Count == 0 )
                {
                    var items = ( e.OriginalSource as ListView )?.Items;
                    if ( items != null )
                        if ( SearchSelectedItem( items ) )
                            return;
                }

                SetCurrentSelectedItem( e );
            } );
        }

        private void RefreshView( object recipient, GTSortChangedMessage obj )
        {
            RefreshView();
        }

        private void RefreshView()
        {
            // The null-conditional skips the refresh while the list has no items source.
            CollectionViewSource.GetDefaultView( JalleMexList.ItemsSource )?.Refresh();
        }

        private void Resort( object sender, RoutedEventArgs e )
        {
            // Only sends the reset request after confirmation; this page refreshes when a
            // GTSortChangedMessage arrives.
            GTMessenger.Send( new GTAskUserMessage( "Ask_Sorting_Projects_Title", "Ask_Sorting_Projects_Msg",
            MessageDialogStyle.AffirmativeAndNegative, result =>
            {
                if ( result == MessageDialogResult.Affirmative )
                {
                    GTMessenger.Send( new GTResetProjectSort() );
                }
            }, GTAskUserMessage.OkCancelDialogSettings ) );
        }

        private bool SearchSelectedItem( IEnumerable itemCollection )
        {
            try
            {
                // First throws when no item has a matching key; the catch turns that into false so
                // the caller falls back to the normal selection path.
                object itm = itemCollection.Cast<object>().First( item =>
                    ( item as IGTGenericProject )?.GetKey() == _currentSelectedProject.GetKey() );

                JalleMexList.SelectedItem = itm;
                return true;
            }
            catch ( Exception )
            {
                return false;
            }
        }

        private void SetCurrentSelectedItem( SelectionChangedEventArgs e )
        {
            // Get all projects if no selection has been made
            if ( _currentSelectedProject != null && e.RemovedItems.Count > 0 ) LoadProjects();

            // With an empty list, the previous current project and its configuration area are left
            // unchanged.
            if ( JalleMexList.Items.Count <= 0 ) return;

            _currentSelectedProject = JalleMexList.SelectedItem as IGTGenericProject;
            LoadProjectData();
            RefreshView();
        }

        #endregion
    }
}
