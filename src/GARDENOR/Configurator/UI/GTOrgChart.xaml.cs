/*
 * Code-behind for a page that shows an org chart by placing a fresh GTMultiUnitTreeControl in
 * OrgChart, both at construction and on every GTDatabaseLoaded message. Expander handlers resize
 * the browser column, and unloading disposes the page.
 */
using CommunityToolkit.Mvvm.Messaging;
using MahApps.Metro.Controls.Dialogs;
using Shared.DB.Model;
using Shared.Enums;
using Shared.i18n;
using Shared.Messages;
using Shared.Messages.Impl;
using System.Windows.Controls;

namespace GARDENOR.Configurator.UI
{
    /// <summary>
    /// Interaction logic for GTOrgChart.xaml
    /// </summary>
    public partial class GTOrgChart : GTGenericBrowserPage
    {
        public GTOrgChart()
        {
            this.InitializeComponent();
            this.Init(this.HelpBrowser);
            this.LoadExistingItem();
            GTMessenger.Register<GTDatabaseLoaded>(this, this.ReloadGroups);
        }

        private void Expander_OnCollapsed(object sender, System.Windows.RoutedEventArgs e)
        {
            // Collapsed, the column shrinks to a fixed 26-pixel strip.
            this.BrowserGrid.Width = new System.Windows.GridLength(26, System.Windows.GridUnitType.Pixel);
        }

        private void Expander_OnExpanded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Expanded, the column takes a 5-star share of the width, capped at 450 pixels.
            this.BrowserGrid.Width = new System.Windows.GridLength(5, System.Windows.GridUnitType.Star);
            this.BrowserGrid.MaxWidth = 450;
        }

        private void LoadExistingItem()
        {
            // Clearing first leaves exactly one tree control, so each reload replaces the old one
            // rather than stacking another.
            this.OrgChart.Children.Clear();
            this.OrgChart.Children.Add(new GTMultiUnitTreeControl());
            this.OrgChart.Visibility = System.Windows.Visibility.Visible;
        }

        private void OnUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Dispose(true);
        }

        private void ReloadGroups(object recipient, GTDatabaseLoaded obj)
        {
            this.LoadExistingItem();
        }
    }
}
