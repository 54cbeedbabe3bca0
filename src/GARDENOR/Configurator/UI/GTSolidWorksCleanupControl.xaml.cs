/*
 * Binds a cleanup configuration view to the supplied SolidWorks view model and keeps it current:
 * data for this control's id and access group type is fetched right away and again whenever the
 * database is reported loaded.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using GongSolutions.Wpf.DragDrop.Utilities;
using GARDENOR.Shared.UI.Generics;
using GARDENOR.ViewModel;
using Shared.DB.Enums;
using Shared.Messages.Impl;

namespace GARDENOR.Configurator.UI
{
    public partial class GTSolidWorksCleanupControl : GTUserControl
    {
        public GTSolidWorksCleanupControl(long id, GTAccessGroupType type, string name, GTSolidWorksViewModel model) : base(id, type)
        {
            InitializeComponent();

            this.DataContext = model;

            // Registering this control as recipient makes each later GTDatabaseLoaded message
            // rerun FetchData, and the direct call after it covers data that is already loaded.
            GTMessenger.Register<global::Shared.Messages.GTDatabaseLoaded>(this, FetchData);
            FetchData();
            NameBlock.Header = name;
        }

        private void FetchData(object recipient = null, global::Shared.Messages.GTDatabaseLoaded obj = null)
        {
            (DataContext as GTSolidWorksViewModel)?.FetchData(_id, _type);
        }

        private void LoadGroup(object sender, SelectionChangedEventArgs e)
        {
        }

        private void ShowGroupSelection(IEnumerable<string> items)
        {
        }
    }
}
