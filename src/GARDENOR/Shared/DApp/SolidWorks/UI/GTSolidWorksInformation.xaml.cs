using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommunityToolkit.Mvvm.DependencyInjection;
using CreoApp.DApp.Creo.UI.Starter.Helper;
using GARDENOR.Core.DApp.SolidWorks;
using GARDENOR.Shared.DApp.SolidWorks.UI.Starter;
using NLog;
using Shared.DApp.Generic;
using Shared.Threading;
using Shared.Util;

namespace GARDENOR.Shared.DApp.SolidWorks.UI
{
    /// <summary>
    /// The information flyout of a SolidWorks project: its folders and add-ins (tab 0), its
    /// licences (tab 1) and the save and restore of the user's configuration (tab 2), the tab
    /// numbers GTShowAppInformation and GTSolidWorksCustomizationUi use.
    /// </summary>
    public partial class GTSolidWorksInformation : UserControl
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly GTSolidWorksInfoViewModel _model;

        /// <summary>
        /// The project resolves the add-in names (ResolveAddInNames) before it builds this view.
        /// </summary>
        public GTSolidWorksInformation(GTSolidWorksInfoViewModel model)
        {
            InitializeComponent();
            _model = model;
            DataContext = model;

            AddInContent.Content = new GTAddInName(model.AddInNames);
            SetNewLicenseContext();
            UiContent.Content = new GTSaveRestoreSwUserConfig(model);

            if (!GTGlobals.UserRights.CanSeeProjectInformation) InfoTab.Visibility = Visibility.Collapsed;
            if (!GTGlobals.UserRights.CanSeeLicenses) LicTab.Visibility = Visibility.Collapsed;
            if (!GTGlobals.UserRights.CanSeeUserCustomUi) UiTab.Visibility = Visibility.Collapsed;

            // The tab last chosen for this project is shown again; otherwise the first visible one.
            var tabHelper = Ioc.Default.GetService<GTSelectedInfoHelper>();
            if (!model.Prj.TryGetTarget(out GTSolidWorksProject prj)) return;
            if (tabHelper?.ContainsKey((IGTGenericProject)prj) ?? false) model.SelectedIndex = tabHelper[(IGTGenericProject)prj];
            else if (InfoTab.Visibility == Visibility.Visible) model.SelectedIndex = 0;
            else if (LicTab.Visibility == Visibility.Visible) model.SelectedIndex = 1;
            else if (UiTab.Visibility == Visibility.Visible) model.SelectedIndex = 2;
        }

        /// <summary>
        /// Shows the licences anew after the project was validated again. The validation may run
        /// off the UI thread, so the view is built on it.
        /// </summary>
        public void SetNewLicenseContext()
        {
            GTDispatcherHelper.CheckBeginInvokeOnUI(() => LicenseContent.Content = new GTSwLicenseContent(_model));
        }

        /// <summary>
        /// A double click opens the folder shown: "project" and "data" resolve the text in the
        /// SolidWorks folders, any other tag takes the text as the path.
        /// </summary>
        private void OpenFolder(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount != 2 || sender is not TextBlock textBlock) return;

            try
            {
                var path = textBlock.Tag?.ToString() switch
                {
                    "project" => GTAppUtil.GetProjectFolder(textBlock.Text, "solid_works"),
                    "data" => Path.Combine(GTAppUtil.GetDataFolder("solid_works"), textBlock.Text),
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
