/*
 * Edits the environment variables of one project for a given Type, which is passed to the view
 * model with every fetch, save and delete. Data is reloaded on database-loaded messages. A column
 * of caption labels in LabelDock is rebuilt to match the row count on collection changes, count
 * messages and language changes.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.UI.Generics;
using GARDENOR.ViewModel;
using Shared.DB.Enums;
using Shared.Extensions;
using Shared.i18n;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;
using GARDENOR.Messages;

namespace GARDENOR.Configurator.UI.Controls.Projects;
/// <summary>
/// Interaction logic for GTPrjEnvSettingsControl.xaml
/// </summary>
public partial class GTPrjEnvSettingsControl : GTUserControl
{
    #region Constructors (1) 

    
    public GTPrjEnvSettingsControl( long id, Type type ) : base( id, GTAccessGroupType.Project )
    {
        InitializeComponent();
        _t = type;
        FetchData();
        // DataContext is read after FetchData and is not assigned in this class; the
        // collection-change hook is attached only if it already holds the view model.
        GTPrjEnvSettingsViewModel data = DataContext as GTPrjEnvSettingsViewModel;
        if( data != null )
            data.CollectionChanged += AddLabels;
        GTMessenger.Register<GTDatabaseLoaded>( this, FetchData );
        GTMessenger.Register<GTEnvsettingsCount>(this, AddLabels);
        GTMessenger.Register<GTLangChangedMessage>(this, AddLabels);
        AddLabels();
    }

    private void AddLabels(object recipient, GTLangChangedMessage message)
    {
        // Passing the current label count + 1 rebuilds the same number of labels in the new
        // language.
        AddLabels(null, new GTEnvsettingsCount(LabelDock.Children.Count + 1));
    }


    #endregion Constructors 

    private void AddLabels(object sender, NotifyCollectionChangedEventArgs e)
    {
        AddLabels();
    }

    private void AddLabels(object recipient = null, GTEnvsettingsCount message = null)
    {
        if (DataContext is not GTPrjEnvSettingsViewModel data)
            return;
        LabelDock.Children.Clear();
        int count = message?.Count ?? data.Count;
        // One label per row minus one: a count of 3 gives 2 labels.
        while (LabelDock.Children.Count < count - 1)
        {
            Label label = new Label()
            {
                Style = (Style)FindResource("GT.Styles.Label.InExpander"),
                Content = GTLangUtil.GetTranslation("Environment_Setting"),
            };
            LabelDock.Children.Add(label);
        }
    }

   

    #region Methods (4) 

    private void Delete( object sender, RoutedEventArgs e )
    {
        if( sender is Button { Tag: not null } button && button.Tag.ToString() != "0" )
            (DataContext as GTPrjEnvSettingsViewModel)?.OnDelete( Int32.Parse( button.Tag.ToString() ), _t );
    }

    private void FetchData( object? recipient = null, GTDatabaseLoaded? obj = null)
    {
        // The fetch is wrapped in GTDispatcherHelper.CheckBeginInvokeOnUI, since this method also
        // runs as the database-loaded message callback.
        GTDispatcherHelper.CheckBeginInvokeOnUI( () =>
        {
            (DataContext as GTPrjEnvSettingsViewModel)?.FetchData(_id, _t );
        } );
    }

    private void Save( object sender, RoutedEventArgs e )
    {
        if( sender is not Control { DataContext: GTTblProjectEnvAddDto data } )
            return;
        // Unlike the configuration-level control, a blank name never triggers a delete; the row is
        // simply left unsaved.
        if( data.TxtParam.IsEmpty() )
            return;
        (DataContext as GTPrjEnvSettingsViewModel)?.OnSave( data.IntProjectEnvAddId, _t );
    }

    #endregion Methods 

    private readonly Type _t;
}
