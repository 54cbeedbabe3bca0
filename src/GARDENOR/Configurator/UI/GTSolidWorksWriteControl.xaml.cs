/*
 * Write-settings view over a passed-in SolidWorks view model that triggers a fetch for its id and
 * access group type at construction and on each GTDatabaseLoaded message.
 */
using System.Windows;
using System.Windows.Controls;

using GARDENOR.Shared.UI.Generics;
using GARDENOR.ViewModel;

using Shared.DB.Enums;
using Shared.Messages.Impl;

namespace GARDENOR.Configurator.UI
{
    public partial class GTSolidWorksWriteControl : GTUserControl
    {
        public GTSolidWorksWriteControl(long id, GTAccessGroupType type, string name, GTSolidWorksViewModel model) : base(id, type)
        {
            InitializeComponent();

            this.DataContext = model;

            GTMessenger.Register<global::Shared.Messages.GTDatabaseLoaded>(this, FetchData);
            FetchData();
            NameBlock.Header = name;
        }

        /// <summary>
        /// The defaulted parameters fit the messenger callback's shape and still allow a bare
        /// FetchData() call.
        /// </summary>
        private void FetchData(object recipient = null, global::Shared.Messages.GTDatabaseLoaded obj = null)
        {
            (DataContext as GTSolidWorksViewModel)?.FetchData(_id, _type);
        }
    }
}
