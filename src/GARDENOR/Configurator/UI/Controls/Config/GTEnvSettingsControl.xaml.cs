/*
 * Edits the environment variables of one configuration entry through a view model, and keeps a
 * column of caption labels in LabelDock matched to the number of rows. The labels are rebuilt in
 * three cases: from the view model's Count on collection changes, from an explicit count message,
 * or from the current label count on a language change. Save and Delete buttons hand the row's id
 * to the view model.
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
using GARDENOR.Messages;

namespace GARDENOR.Configurator.UI.Controls.Config;
/// <summary>
/// Interaction logic for GTEnvSettingsControl.xaml
/// </summary>
public partial class GTEnvSettingsControl : GTUserControl
{
    #region Constructors (1) 

    private readonly GTEnvSettingsViewModel _data;
    public GTEnvSettingsControl(long id, string name, GTAccessGroupType type) : base(id, type)
    {
        InitializeComponent();
        _data = new GTEnvSettingsViewModel();
        NameBlock.Header = name;
        // Data is fetched before DataContext is set, and AddLabels runs last because it returns
        // early until DataContext holds the view model.
        _data.FetchData(id);
        DataContext = _data;
        // A weak subscription keeps the view model from holding this control alive; the Unloaded
        // handler removes it.
        WeakEventManager<GTEnvSettingsViewModel, NotifyCollectionChangedEventArgs>.AddHandler(_data, "CollectionChanged", AddLabels);
        GTMessenger.Register<GTEnvsettingsCount>(this, AddLabels);
        GTMessenger.Register<GTLangChangedMessage>(this, AddLabels);
        AddLabels();
        GTMessenger.Send(new GTHelpBrowseMessage("config_variables.html"));

    }

    private void AddLabels(object recipient, GTLangChangedMessage message)
    {
        // Children.Count + 1 reproduces the current count, so the same number of labels is rebuilt
        // with freshly translated text.
        AddLabels(null, new GTEnvsettingsCount(LabelDock.Children.Count + 1));
    }


    #endregion Constructors 

    private void AddLabels(object sender, NotifyCollectionChangedEventArgs e)
    {
        AddLabels();
    }

    private void AddLabels(object recipient = null, GTEnvsettingsCount message = null)
    {
        if (DataContext is not GTEnvSettingsViewModel data)
            return;
        LabelDock.Children.Clear();
        // Builds count - 1 labels: a count of 4 gives 3 labels, and a count of 0 or 1 gives none.
        int count = message?.Count ?? data.Count;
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


    #region Methods (3) 

    private void Delete( object sender, RoutedEventArgs e )
    {
        // A tag of "0" marks a row with no stored id, so nothing is deleted; a non-numeric tag
        // makes Int32.Parse throw.
        if( sender is Button { Tag: not null } button && button.Tag.ToString() != "0" )
            (DataContext as GTEnvSettingsViewModel)?.OnDelete( Int32.Parse( button.Tag.ToString() ) );
    }

    private void GTEnvSettingsControl_OnUnloaded( object sender, RoutedEventArgs e )
    {
        WeakEventManager<GTEnvSettingsViewModel, NotifyCollectionChangedEventArgs>.RemoveHandler(_data, "CollectionChanged", AddLabels);
    }

    private void Save( object sender, RoutedEventArgs e )
    {
        if( sender is not Control { DataContext: GTTblSystemEnvAddDto data } )
            return;
        // A blank name on a row never stored (id 0) is ignored, a blank name on a stored row
        // deletes it, and any other row is saved with its name and value.
        if( data.TxtParam.IsEmpty() && data.IntSystemEnvAddId == 0 )
            return;
        if (data.TxtParam.IsEmpty())
            (DataContext as GTEnvSettingsViewModel)?.OnDelete( data.IntSystemEnvAddId );
        else
            (DataContext as GTEnvSettingsViewModel)?.OnSave( data.IntSystemEnvAddId, data.TxtParam, data.TxtParamValue );
    }

    #endregion Methods 
}
