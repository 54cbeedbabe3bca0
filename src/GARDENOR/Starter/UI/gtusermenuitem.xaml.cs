/*
 * Shows one user as a menu entry and offers a logout button. The view is filled from a list of
 * four strings, and a user image is used when one is given. Logging out sends a re-login request
 * and closes the hosting context menu.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Database.Model.Templates.System;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using Shared.Messages;
using Shared.Messages.Impl;
using GARDENOR.Messages;
using GARDENOR.Shared.DB;

namespace GARDENOR.Starter.UI
{
    /// <summary>
    /// Interaction logic for GTUserMenuItem.xaml
    /// </summary>
    public partial class GTUserMenuItem : UserControl
    {
        public GTUserMenuItem(IReadOnlyList<string> model, string image)
        {
            InitializeComponent();
            DataContext = model;

            // With no image, the backup icon is shown. Otherwise the image is loaded through the
            // cached-image converter.
            if (image.IsEmpty())
            {
                UserIconPanel.Visibility = Visibility.Collapsed;
                BackupIcon.Visibility = Visibility.Visible;
            }
            else
            {
                BackupIcon.Visibility = Visibility.Collapsed;
                UserIconPanel.Visibility = Visibility.Visible;
                UserIcon.Source = (System.Windows.Media.ImageSource)new global::Shared.Converter.GTUriToCachedImageConverter().Convert(image, typeof(System.Windows.Media.Imaging.BitmapImage), null, null);
            }
    
            // The model must have at least four entries. The header takes the first non-null value
            // from index 3 down to index 0, so an empty string still wins. For example, ["u1",
            // "S", null, null] gives "S".
            Header.Text = model[3] ?? model[2] ?? model[1] ?? model[0];

            Username.Text = model[0];
            GardenorShort.Text = model[1];
            GardenorAlias.Text = model[2];
            GardenorLong.Text = model[3];
            
            // Uses the same rule as CanSwitchUser: logout is shown only for a non-empty provider
            // other than "Windows User".
            string allowedProviders = GTDataBase.GetInstance().GetSystemEnv<IGTStandardSystemEnvs>(1L)?.AuthProvider;
            LogoutBtn.Visibility = !(allowedProviders.IsEmpty() || allowedProviders == "Windows User")
                ? Visibility.Visible
                : Visibility.Collapsed;

        }

        private void LogoutUser(object? sender, RoutedEventArgs e)
        {
            GTMessenger.Send(new GTReLoginMessage());
            // Closes the context menu that hosts the item, so the menu does not stay open during
            // re-login.
            if (MenuItem.ContextMenu is not null)
            {
                MenuItem.ContextMenu.IsOpen = false;
            }
        }

    }
}
