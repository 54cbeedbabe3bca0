/*
 * Shows the license-server settings of one configuration entry. The constructor builds a new view
 * model and points the help pane at its page. It then loads the view model for the entry's id, and
 * reloads it each time a database-loaded message arrives.
 */
using System.Windows;

using GARDENOR.Shared.UI.Generics;

using GARDENOR.ViewModel;
using Shared.DB.Enums;
using Shared.Messages;
using Shared.Messages.Impl;

namespace GARDENOR.Configurator.UI.Controls.Config;
/// <summary>
/// Interaction logic for GARDENORLicServerControl.xaml
/// </summary>
public partial class GARDENORLicServerControl : GTUserControl
{
    #region Constructors (1) 

    public GARDENORLicServerControl(long id, string name, GTAccessGroupType type) : base(id, type)
    {
        InitializeComponent();
        NameBox.Header = name;
        DataContext = new GARDENORLicServerViewModel();
        GTMessenger.Register<GTDatabaseLoaded>( this, FetchData );
        GTMessenger.Send(new GTHelpBrowseMessage("config_gtslic.html"));
        FetchData();
    }

    #endregion Constructors 

    #region Methods (1) 

    /// <summary>
    /// Optional parameters let this one method serve both the direct call in the constructor and
    /// the messenger callback.
    /// </summary>
    private void FetchData( object? recipient = null, GTDatabaseLoaded? obj = null )
    {
        (DataContext as GARDENORLicServerViewModel)?.FetchData(_id);
    }

    #endregion Methods 
}
