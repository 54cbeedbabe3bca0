/*
 * Displays an application configuration item by binding the given inventor view model, then asks
 * that model to load data for this control's id and access group type now and after each
 * database-loaded message.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using GARDENOR.Shared.UI.Generics;
using GARDENOR.ViewModel;

using Shared.DB.Enums;
using Shared.Messages.Impl;

namespace GARDENOR.Configurator.UI
{
    public partial class GTInventorApplicationControl : GTUserControl
    {
        public GTInventorApplicationControl(long id, GTAccessGroupType type, string name, GTInventorViewModel model) : base(id, type)
        {
            InitializeComponent();

            this.DataContext = model;
            GTMessenger.Register<global::Shared.Messages.GTDatabaseLoaded>(this, FetchData);
            FetchData();
            NameBlock.Header = name;
        }

        /// <summary>
        /// If DataContext holds something other than a GTInventorViewModel, the null-conditional
        /// call makes this do nothing instead of throwing.
        /// </summary>
        private void FetchData(object recipient = null, global::Shared.Messages.GTDatabaseLoaded obj = null)
        {
            (DataContext as GTInventorViewModel)?.FetchData(_id, _type);
        }

        private void LoadGroup(object sender, SelectionChangedEventArgs e)
        {
        }

        private void ShowGroupSelection(IEnumerable<string> items)
        {
        }
    }
}
