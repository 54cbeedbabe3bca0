using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using CommunityToolkit.Mvvm.DependencyInjection;
using GARDENOR.Configurator.UI.Controls.Dialogs;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.ViewModel;
using Shared.DB.Enums;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;

namespace GARDENOR.Configurator.UI.Controls
{
    /// <summary>
    /// The computers of a computer group (GTConfigGroupDetailsControl), the computer counterpart of
    /// GTUserGrid.
    /// </summary>
    public partial class GTComputerGrid : UserControl
    {
        private readonly GTSimpleGroupDto _group;

        public GTComputerGrid(GTSimpleGroupDto group)
        {
            InitializeComponent();

            // Re-fetches the member list whenever a database load is announced.
            GTMessenger.Register<GTDatabaseLoaded>(this, LoadComputerGroup);

            _group = group;
            LoadComputerGroup();
        }

        private void AddComputer(object sender, RoutedEventArgs e)
        {
            GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top, true, new GTAddComputerControl(_group), null));
        }

        private void Delete(object sender, RoutedEventArgs e)
        {
            // A Tag of "0" means no stored row exists, so there is nothing to remove. Only the
            // membership in the group is removed, the computer stays.
            if (!(sender is Button btn) || btn.Tag == null || btn.Tag.ToString() == "0") return;
            Ioc.Default.GetService<GTComputerGroupEntryViewModel>()?.OnRemoveComputerFromGroup(long.Parse(btn.Tag.ToString()), 0, GTAccessGroupType.Computergroup);
        }

        private static bool FieldContains(string fieldText, string filter)
        {
            return fieldText?.ToUpper().Contains(filter.ToUpper()) ?? false;
        }

        private void FilterComputer(object sender, TextChangedEventArgs e)
        {
            var source = ComputerList?.ItemsSource;
            if (source == null) return;

            var view = CollectionViewSource.GetDefaultView(source);
            // Fewer than three typed characters clears the filter.
            if (FilterBox.Text.Length < 3)
            {
                view.Filter = null;
                return;
            }

            var filter = FilterBox.Text;
            view.Filter = item => item is GTSimpleGroupEntryDto dto && (FieldContains(dto.Name, filter) || FieldContains(dto.Comment, filter));
        }

        private void LoadComputerGroup(object recipient = null, GTDatabaseLoaded obj = null)
        {
            // Marshals to the UI thread because the database-loaded message may arrive from a
            // background thread.
            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
                Ioc.Default.GetService<GTComputerGroupEntryViewModel>()?.FetchComputerGroupsEntries(_group.Id));
        }
    }
}
