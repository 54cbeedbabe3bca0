/*
 * Lets the user choose between main and satellite sync servers from a translated two-entry list,
 * and shows a new editor control for the choice. A collapsible help pane beside it switches
 * between a thin fixed strip and a proportional width capped at 450.
 */
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;
using GARDENOR.Configurator.UI.Controls.Projects;
using GARDENOR.Configurator.UI.Controls.SyncServers;
using GARDENOR.Shared.UI.Generics;
using Shared.i18n;
using Shared.Messages;
using Shared.Messages.Impl;

namespace GARDENOR.Configurator.UI;
/// <summary>
/// Interaction logic for GTSyncServers.xaml
/// </summary>
public partial class GTSyncServers : GTGenericBrowserPage
{
    #region Constructors (1) 

    public GTSyncServers()
    {
        InitializeComponent();
        Init(HelpBrowser);
        AllTypes.ItemsSource = new List<string>
        {
            GTLangUtil.GetTranslation("SyncServer_Main_Header_Details"),
            GTLangUtil.GetTranslation("SyncServer_Satellites_Header_Details"),
        };
        GTMessenger.Register<GTLangChangeMessage>(this, LangChanged);
    }

    #endregion Constructors 

    #region Methods (4) 

    private void Expander_OnCollapsed( object sender, RoutedEventArgs e )
    {
        BrowserGrid.Width = new GridLength( 26, GridUnitType.Pixel );
    }

    private void Expander_OnExpanded( object sender, RoutedEventArgs e )
    {
        BrowserGrid.Width = new GridLength( 5, GridUnitType.Star );
        BrowserGrid.MaxWidth = 450;
    }

    private void LangChanged( object recipient, GTLangChangeMessage  message )
    {
        // Replacing ItemsSource clears the selection, so the index is saved first and restored
        // afterwards, which builds a fresh editor control for the same entry.
        int index = AllTypes.SelectedIndex;
        AllTypes.ItemsSource = new List<string>
        {
            GTLangUtil.GetTranslation("SyncServer_Main_Header_Details"),
            GTLangUtil.GetTranslation("SyncServer_Satellites_Header_Details"),
        };
        AllTypes.SelectedIndex = index;
    }

    private void OnSelectedChanged(object sender, SelectionChangedEventArgs e)
    {
        // Index 1 selects satellites, while index 0 and -1 (no selection) both show the main
        // server control.
        if(AllTypes.SelectedIndex > 0)
            Datagrid.Content = new GTSatSyncServerControl();
        else
            Datagrid.Content = new GTMainSyncServerControl();
    }

    #endregion Methods 
}
