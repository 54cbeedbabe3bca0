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
    /// Interaction logic for GTCreoPsfKeysView.xaml
    /// </summary>
    public partial class GTCreoPsfKeysView : GTUserControl
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="GTCreoPsfKeysView" /> class.
        /// </summary>
        public GTCreoPsfKeysView() : base(0)
        {
            this.InitializeComponent();
            (this.DataContext as GTCreoPsfKeysViewModel)?.FetchData();
            GTMessenger.Send(new GTHelpBrowseMessage("res_psf.html"));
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
            var model = this.DataContext as GTCreoPsfKeysViewModel;
            if (model?.CurrentPsf == null)
                return;

            try
            {
                // Copies the text fields into the current key file entry before writing it to the
                // database.
                model.CurrentPsf.DisplayName = GroupName.Text;
                model.CurrentPsf.Comment = Comment.Text;
                model.CurrentPsf.PsfKeyName = KeyName.Text;
                // Any exception while saving is shown to the user, and the fields keep the typed
                // values.
                new CreoApp.Database.GTCreoDatabase().UpdateCreoPsfFile(model.CurrentPsf);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
