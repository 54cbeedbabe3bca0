using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommunityToolkit.Mvvm.DependencyInjection;
using CreoApp.DApp.Creo.UI.Starter.Helper;
using GARDENOR.Core.DApp.Creo;
using GARDENOR.Shared.DApp.Creo.UI.Starter;
using NLog;
using Shared.DApp.Generic;
using Shared.Threading;
using Shared.Util;

namespace GARDENOR.Shared.DApp.Creo.UI
{
    /// <summary>
    /// The information flyout of a Creo project: its folders and toolkit applications (tab 0) and
    /// its licences (tab 1), the tab numbers GTShowAppInformation and GTCreoCustomizationUi use.
    /// </summary>
    public partial class GTCreoInformation : UserControl
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly GTCreoInfoViewModel _model;

        /// <summary>
        /// The project resolves the toolkit names (ResolveTkNames) before it builds this view.
        /// </summary>
        public GTCreoInformation(GTCreoInfoViewModel model)
        {
            InitializeComponent();
            _model = model;
            DataContext = model;

            TkContent.Content = new GTConfigTkName(model.TkNames, model.TkTextNames, model.TkAppDataNames, model.TkAltPathNames);
            SetNewLicenseContext();

            if (!GTGlobals.UserRights.CanSeeProjectInformation) InfoTab.Visibility = Visibility.Collapsed;
            if (!GTGlobals.UserRights.CanSeeLicenses) LicTab.Visibility = Visibility.Collapsed;

            // The tab last chosen for this project is shown again; otherwise the first visible one.
            var tabHelper = Ioc.Default.GetService<GTSelectedInfoHelper>();
            if (!model.Prj.TryGetTarget(out GTCreoProject prj)) return;
            if (tabHelper?.ContainsKey((IGTGenericProject)prj) ?? false) model.SelectedIndex = tabHelper[(IGTGenericProject)prj];
            else if (InfoTab.Visibility == Visibility.Visible) model.SelectedIndex = 0;
            else if (LicTab.Visibility == Visibility.Visible) model.SelectedIndex = 1;
        }

        /// <summary>
        /// Shows the licences anew after the project was validated again. The validation may run
        /// off the UI thread, so the view is built on it.
        /// </summary>
        public void SetNewLicenseContext()
        {
            GTDispatcherHelper.CheckBeginInvokeOnUI(() => LicenseContent.Content = new GTLicenseContent(_model));
        }

        /// <summary>
        /// A double click opens the folder shown: "project" and "data" resolve the text in the
        /// Creo (parametric) folders, any other tag takes the text as the path.
        /// </summary>
        private void OpenFolder(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount != 2 || sender is not TextBlock textBlock) return;

            try
            {
                var path = textBlock.Tag?.ToString() switch
                {
                    "project" => GTAppUtil.GetProjectFolder(textBlock.Text, "parametric"),
                    "data" => Path.Combine(GTAppUtil.GetDataFolder("parametric"), textBlock.Text),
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
