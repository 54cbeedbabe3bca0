/*
 * Shows one item's data through the view model given as its DataContext, using the id and access
 * group type passed to the base control, and fetches once on construction and again on every
 * GTDatabaseLoaded message.
 */
using System.Windows;

using GARDENOR.Shared.UI.Generics;
using GARDENOR.Shared.DApp.CoCreate.UI;

using Shared.DB.Enums;
using Shared.Messages.Impl;

namespace GARDENOR.Configurator.UI
{
    /// <summary>
    /// Interaction logic for GTCedStartControl.xaml
    /// </summary>
    public partial class GTCedStartControl : GTUserControl
    {
        public GTCedStartControl(long id, GTAccessGroupType type, string name, GTCedViewModel model) : base(id, type)
        {
            InitializeComponent();

            // The fetch below finds the model only through DataContext, so this must be set before
            // FetchData runs.
            this.DataContext = model;

            GTMessenger.Register<global::Shared.Messages.GTDatabaseLoaded>(this, FetchData);
            FetchData();
            NameBlock.Header = name;
        }

        private void FetchData(object recipient = null, global::Shared.Messages.GTDatabaseLoaded obj = null)
        {
            (DataContext as GTCedViewModel)?.FetchData(_id, _type);
        }
    }
}
