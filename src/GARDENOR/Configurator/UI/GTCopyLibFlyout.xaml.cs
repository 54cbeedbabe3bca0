/*
 * Lets the user copy one library entry to other units. The constructor shows the entry, its type's
 * display name and the source unit name, then binds the active group list grouped by access type.
 * Copy walks the selected units, and CopyLib copies the library for each unit's SysEnvId, saves it
 * through the database call for its library type, and sends a reload message. After copying, or on
 * Cancel, the flyout hides itself by sending a message through the UI dispatcher.
 */
using App_Inventor.DApp.Inventor.Enums;
using Database.Model.Templates.System;
using Database.Model.Templates.System.Dto;
using GARDENOR.Messages;
using Shared.DB.Model;
using Shared.Enums;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace GARDENOR.Configurator.UI
{
    /// <summary>
    /// Interaction logic for GTCopyLibFlyout.xaml
    /// </summary>
    public partial class GTCopyLibFlyout : UserControl
    {
        /// <summary>
        /// Library passed to the constructor; every CopyLib call copies from this same source.
        /// </summary>
        private readonly IGTInvLibDto _libToCopy;
        /// <summary>
        /// The same list instance is bound as the ItemsSource, so SelectAll, DeselectAll and Copy
        /// act on the items the view shows.
        /// </summary>
        private List<DApp.Inventor.UI.ViewModel.GTActiveGroupItem> _units;

        public GTCopyLibFlyout(IGTInvLibDto lib, string unitName)
        {
            this.InitializeComponent();

            this._libToCopy = lib;
            this.EntryPresenter.Content = lib;

            this.EntryBox.Header = lib.LibType.GetDisplayNameAttribute();

            this.UnitName.Text = unitName;

            this.SetUnitList();
        }

        private void Cancel(object sender, RoutedEventArgs e) => this.Close();
        /// <summary>
        /// Sends a hide request (false) for the top flyout, routed through the UI dispatcher
        /// helper.
        /// </summary>
        private void Close() => GTDispatcherHelper.CheckBeginInvokeOnUI(() => GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top, false)));

        private void Copy(object sender, RoutedEventArgs e)
        {
            // Only units with IsSelected set receive a copy; with none selected the flyout just
            // closes.
            foreach (var item in this._units.Where(x => x.IsSelected))
                this.CopyLib(item.SysEnvId);

            this.Close();
        }
        
        private void CopyLib(long sysEnvId)
        {
            var db = new GTInventorDatabase();
            var copied = this._libToCopy.Copy(sysEnvId);

            // Appearance and Physical both save as protein libraries and ContentCenter has its own
            // table. Workspace replaces the target unit's workspace through OverwriteWorkspace,
            // and every other type saves as a project path library.
            switch (this._libToCopy.LibType)
            {
                case GTInvLibType.Appearance: db.SaveLib<GTTblInvProteinLibDto, GTTblInvProteinLib>(copied as GTTblInvProteinLibDto); break;
                case GTInvLibType.Physical: db.SaveLib<GTTblInvProteinLibDto, GTTblInvProteinLib>(copied as GTTblInvProteinLibDto); break;
                case GTInvLibType.ContentCenter: db.SaveLib<GTTblInvContentCenterLibDto, GTTblInvContentCenterLib>(copied as GTTblInvContentCenterLibDto); break;
                case GTInvLibType.Workspace: db.OverwriteWorkspace(sysEnvId, (copied as GTTblInvProjectPathLibDto)); break;
                default: db.SaveLib<GTTblInvProjectPathLibDto, GTTblInvProjectPathLib>(copied as GTTblInvProjectPathLibDto); break;
            }

            // Asks listeners to reload libraries of the copied type and usage id, once per target
            // unit.
            GTMessenger.Send(new GTInvLibReloadMessage(copied.LibType, copied.UsageId));
        }

        private void DeselectAll(object sender, RoutedEventArgs e) { foreach (var unit in this._units) unit.IsSelected = false; }
        private void SelectAll(object sender, RoutedEventArgs e) { foreach (var unit in this._units) unit.IsSelected = true; }

        private void SetUnitList()
        {
            // Falls back to an empty list when there are no active groups, so Reverse and the
            // select loops never get null.
            this._units = GTGlobals.ActiveGroups?? new List<DApp.Inventor.UI.ViewModel.GTActiveGroupItem>();
            // List.Reverse changes the order in place on the list held in _units before it is
            // bound.
            this._units.Reverse();

            this.UnitControl.ItemsSource = this._units;
            // Grouping is set on the list's default view, so units appear under headers built from
            // AccessType converted to text. Existing group descriptions are cleared first so
            // groupings do not stack.
            var dataView = CollectionViewSource.GetDefaultView(this.UnitControl.ItemsSource) as ListCollectionView;
            dataView?.GroupDescriptions?.Clear();
            dataView?.GroupDescriptions?.Add(new PropertyGroupDescription("AccessType", new GTAccessTypeToStringConverter()));
        }
    }
}
