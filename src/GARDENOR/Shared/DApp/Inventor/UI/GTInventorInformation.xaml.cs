using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommunityToolkit.Mvvm.DependencyInjection;
using CreoApp.DApp.Creo.UI.Starter.Helper;
using GARDENOR.Core.DApp.Inventor;
using GARDENOR.Shared.DApp.Inventor.UI.Starter;
using NLog;
using Shared.DApp.Generic;
using Shared.Util;

namespace GARDENOR.Shared.DApp.Inventor.UI
{
    /// <summary>
    /// The information flyout of an Inventor project: its folders and add-ins (tab 0) and the save
    /// and restore of the user's configuration (tab 1), the tab numbers GTShowAppInformation and
    /// GTInventorCustomizationUi use.
    /// </summary>
    public partial class GTInventorInformation : UserControl
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The project resolves the add-ins (ResolveAddIns) before it builds this view.
        /// </summary>
        public GTInventorInformation(GTInventorInfoViewModel model)
        {
            InitializeComponent();
            DataContext = model;

            AddInContent.Content = new GTInventorAddIns(model.GlobalAddInsIndependent, model.GlobalAddInsDependent,
                model.UserAddInsIndependent, model.UserAddInsDependent, model.GardenorAddIns);
            UiContent.Content = new GTSaveRestoreInvUserConfig(model);

            if (!GTGlobals.UserRights.CanSeeProjectInformation) InfoTab.Visibility = Visibility.Collapsed;
            if (!GTGlobals.UserRights.CanSeeUserCustomUi) UiTab.Visibility = Visibility.Collapsed;

            // The tab last chosen for this project is shown again; otherwise the first visible one.
            var tabHelper = Ioc.Default.GetService<GTSelectedInfoHelper>();
            if (!model.Prj.TryGetTarget(out GTInventorProject prj)) return;
            if (tabHelper?.ContainsKey((IGTGenericProject)prj) ?? false) model.SelectedIndex = tabHelper[(IGTGenericProject)prj];
            else if (InfoTab.Visibility == Visibility.Visible) model.SelectedIndex = 0;
            else if (UiTab.Visibility == Visibility.Visible) model.SelectedIndex = 1;
        }

        /// <summary>
        /// A double click opens the folder shown: "project" and "data" resolve the text in the
        /// Inventor folders, any other tag takes the text as the path.
        /// </summary>
        private void OpenFolder(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount != 2 || sender is not TextBlock textBlock) return;

            try
            {
                var path = textBlock.Tag?.ToString() switch
                {
                    "project" => GTAppUtil.GetProjectFolder(textBlock.Text, "inventor"),
                    "data" => Path.Combine(GTAppUtil.GetDataFolder("inventor"), textBlock.Text),
                    _ => textBlock.Text
                };

                if (!Directory.Exists(path)) return;
                Process.Start(path);
            }
            catch (Exception ex)
            {
                Logger.Error("Could not open folder. Error: {0}", ex);
            }
        }
    }
}
