using System;
using System.Windows;
using GARDENOR.Shared.UI.Generics;
using GARDENOR.ViewModel;
using Shared.DB.Enums;
using Shared.Messages;
using Shared.Messages.Impl;

namespace GARDENOR.Configurator.UI.Controls.Ressources
{
    /// <summary>
    /// Interaction logic for GTCreoLicServerView.xaml
    /// </summary>
    public partial class GTCreoLicServerView : GTUserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GTCreoLicServerView"/> class.
        /// </summary>
        public GTCreoLicServerView() : base(-1)
        {
            this.InitializeComponent();
            (this.DataContext as GTCreoLicServerViewModel)?.FetchData();
            GTMessenger.Send(new GTHelpBrowseMessage("res_creolic.html"));
        }

        private void ChangeLock(object sender, EventArgs e)
        {
            // Saves when the lock state changes, matching the save on focus loss.
            this.Save();
        }


        private void Save(object sender, RoutedEventArgs e)
        {
            this.Save();
        }

        private void Save()
        {
            var model = this.DataContext as GTCreoLicServerViewModel;
            if (model?.CurrentLicServer == null)
                return;

            try
            {
                // Copies the text fields into the current entry before writing it to the database.
                model.CurrentLicServer.DisplayName = GroupName.Text;
                model.CurrentLicServer.Comment = Comment.Text;
                model.CurrentLicServer.CreoLicServer = KeyName.Text;
                // Any exception while saving is shown to the user, and the fields keep the
                // typed values.
                new CreoApp.Database.GTCreoDatabase().UpdateCreoLicServer(model.CurrentLicServer);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
