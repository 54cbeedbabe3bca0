/*
 * Code-behind for a grid that lists the projects of one project group, driven by the
 * GTRoleProjectViewModel taken from the Ioc container. The constructor puts a filter and a sort by
 * PrjName, then DisplayName, on the list's default view. GroupFilterFunc combines the view model's
 * own filter with the text in FilterBox. The database-loaded, reload and validation-finished
 * messages all fetch again through LoadProjectGroup, and a change of the view model's GroupId
 * refreshes the view. Mouse-wheel input is passed to the nearest ancestor ScrollViewer.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using CommunityToolkit.Mvvm.DependencyInjection;
using GARDENOR.Configurator.UI.Controls.Dialogs;
using GARDENOR.ViewModel;
using Shared.DApp.Generic;
using Shared.DB.Enums;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;
using GARDENOR.Shared.UI.Generics;

namespace GARDENOR.Configurator.UI.Controls.Rights
{
  /// <summary>
  ///   Interaktionslogik für JalleMexGrid.xaml
  /// </summary>
  public partial class JalleMexGrid
  {
    /// <summary>
    /// Default view over JalleMexList's items; its filter and sort are set once, and each change of
    /// group, filter text or content ends in a Refresh of it.
    /// </summary>
    private readonly ICollectionView _cv;
    private readonly GTRoleProjectViewModel _context;
    
    public JalleMexGrid () : base(0, GTAccessGroupType.Standard)
    {
      InitializeComponent();
      // The container's view model, which the add flyout refreshes. The rest of the class
      // depends on it being a GTRoleProjectViewModel.
      DataContext=Ioc.Default.GetService<GTRoleProjectViewModel>();
      _context=DataContext as GTRoleProjectViewModel;
      _cv=CollectionViewSource.GetDefaultView(JalleMexList.ItemsSource);
      _cv.Filter=GroupFilterFunc;
      _cv.SortDescriptions.Add(new SortDescription("PrjName", ListSortDirection.Ascending));
      _cv.SortDescriptions.Add(new SortDescription("DisplayName", ListSortDirection.Ascending));
      GTMessenger.Register<GTDatabaseLoaded>(this, LoadProjectGroup);
      GTMessenger.Register<GTReloadProjectGridMessage>(this, LoadProjectGroup);
      // The reloaded database's projects are built after its load: the list is fetched again then.
      GTMessenger.Register<JalleMexValidationFinished>(this, LoadProjectGroup);

      // The handler is held weakly, so this subscription alone doesn't keep the grid alive; the
      // finalizer removes it.
      WeakEventManager<GTRoleProjectViewModel, PropertyChangedEventArgs>.AddHandler(_context, "PropertyChanged", CheckGroupIdChanged);

      LoadProjectGroup();
    }

    public void FetchData (long groupId)
    {
      // The refresh applies GroupFilterFunc again for the new id, even when no GroupId change is
      // raised.
      _context.GroupId=groupId;
      _cv.Refresh();
    }

    private void AddProject (object sender, RoutedEventArgs e)
    {
      // With no view model, the flyout gets group id 0.
      var gid=(DataContext as GTRoleProjectViewModel)?.GroupId ?? 0;
      GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top, true, new GTAddProjectToProjectGroup(gid)));
    }

    private void CheckGroupIdChanged (object sender, PropertyChangedEventArgs e)
    {
      if("GroupId".Equals(e.PropertyName)) _cv.Refresh();
    }

    private static bool FieldContains (string fieldText, string filter)
    {
      return fieldText?.ToUpper().Contains(filter.ToUpper()) ?? false;
    }

    private void FilterProject (object sender, TextChangedEventArgs e)
    {
      _cv.Refresh();
    }

    /// <summary>
    /// Walks up the visual tree from the child's parent and returns the first ancestor of type T.
    /// It returns null when none is found or when the walk throws, since VisualTreeHelper.GetParent
    /// throws for elements that are not visuals.
    /// </summary>
    private static T FindParent<T> (DependencyObject child) where T : DependencyObject
    {
      try
      {
      if(child==null) return null;
      T parent=null;
      var parentDepObject=VisualTreeHelper.GetParent(child);
      do
      {
          if(parentDepObject is FrameworkElement parentElement)
          {
            if(parentElement is T)
            {
              parent=(T)parentDepObject;
              break;
            }
          }

        // Here continue jumps to the loop test, which ends the walk at the root of the tree.
        if(parentDepObject==null) { continue; }

          parentDepObject=VisualTreeHelper.GetParent(parentDepObject);
      } while(parentDepObject!=null);
      return parent;
      }
      catch 
      {
        return null;
      }
    }

    private bool GroupFilterFunc (object o)
    {
      if(!(o is IGTGenericProject field)) return false;
      // The result is compared with false so that a null view model lets the item through to the
      // text filter.
      if(_context?.FilterFunc(field)==false) return false;
      switch (FilterBox.Text.Length)
      {
        // Below three characters only the view model's filter applies. From three on, Name or
        // Description must contain the text, ignoring case, e.g. "abc" matches a project described
        // as "ABC tools".
        case< 3:
          return true;
        default:
          var filter=FilterBox.Text;
          return filter==string.Empty || FieldContains(field.Name, filter) || FieldContains(field.Description, filter);
      }
    }

    /// <summary>
    /// This overload fits the messenger's handler signature for the reload message and only
    /// forwards to the general one.
    /// </summary>
    private void LoadProjectGroup(object recipient, GTReloadProjectGridMessage obj) => LoadProjectGroup();
    private void LoadProjectGroup(object recipient = null, object obj = null)
    {
      // Messages can arrive off the UI thread, so the refresh is marshalled onto the dispatcher
      // before the view is touched. The group's projects are fetched again (another database, a
      // revert), since setting the same GroupId fetches nothing.
      GTDispatcherHelper.CheckBeginInvokeOnUI(()=>{ _context.Fetch(); _cv.Refresh(); });
    }

    private void RemoveProject (object sender, RoutedEventArgs e)
    {
      _context.RemoveProjectFromGroup();
      _cv.Refresh();
    }

    private void UIElement_OnPreviewMouseWheel (object sender, MouseWheelEventArgs e)
    {
      // The original is marked handled so the grid doesn't scroll itself, and a copy raised on the
      // nearest ancestor ScrollViewer scrolls that instead; nothing happens if there is none.
      var eventArg=new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta) { RoutedEvent=MouseWheelEvent, Source=e.Source };
      e.Handled=true;

      var scrollviewer=FindParent<ScrollViewer>(this);

      scrollviewer?.RaiseEvent(eventArg);
    }


    ~JalleMexGrid ()
    {
      // This runs only once the grid has been collected, which the weak handler does not prevent.
      WeakEventManager<GTRoleProjectViewModel, PropertyChangedEventArgs>.RemoveHandler(_context, "PropertyChanged", CheckGroupIdChanged);
    }
  }
}
