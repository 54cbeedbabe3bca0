using GARDENOR.Shared.UI.Generics;
using GARDENOR.ViewModel;
using Shared.DB.Enums;
using Shared.Messages;
using Shared.Messages.Impl;

namespace GARDENOR.Configurator.UI
{
    /// <summary>
    /// The network drives of one level (the configuration area "Config_Area_Net" of GTConfigGlobal):
    /// the drive of the program (GTNetworkViewModel) and the drive of the user
    /// (GTUserNetworkViewModel), each saved by its view model on change.
    /// </summary>
    public partial class GTNetworkControl : GTUserControl
    {
        public GTNetworkControl(long id, string name, GTAccessGroupType type) : base(id, type)
        {
            InitializeComponent();
            NameBox.Header = name;

            StoolsNetwork.DataContext = new GTNetworkViewModel();
            UserNetwork.DataContext = new GTUserNetworkViewModel();

            // Reloads whenever a database is loaded, so the page never keeps values from the
            // previous database.
            GTMessenger.Register<GTDatabaseLoaded>(this, FetchData);
            FetchData();
        }

        private void FetchData(object recipient = null, GTDatabaseLoaded obj = null)
        {
            (StoolsNetwork.DataContext as GTNetworkViewModel)?.FetchData(_id, false, _type);
            (UserNetwork.DataContext as GTUserNetworkViewModel)?.FetchData(_id, true, _type);
        }
    }
}
