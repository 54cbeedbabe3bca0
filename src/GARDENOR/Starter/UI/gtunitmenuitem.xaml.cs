/*
 * Shows one unit as a menu entry, bound to a GTTreeViewUnitItemDto. Choosing the entry makes that
 * unit current and saves it as the last used unit. It then resets the system environments,
 * announces the change, and closes the top flyout. The database-selected message and the unit
 * environment variables come after that. The database message is sent from a separate, delayed
 * step that retries once.
 */
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Shared;
using Shared.DB.DTO;
using Shared.Extensions;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;
using GARDENOR.Shared.Config;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.Util;

namespace GARDENOR.Starter.UI
{
    /// <summary>
    /// Interaction logic for GTUnitMenuItem.xaml
    /// </summary>
    public partial class GTUnitMenuItem : UserControl
    {
        public GTUnitMenuItem(GTTreeViewUnitItemDto model)
        {
            InitializeComponent();
            DataContext = model;
            // The fallback icon is hidden whenever the unit has its own image.
            if (!model.Unit.UnitImage.IsEmpty())
            {
                UnitBackupIcon.Visibility = Visibility.Collapsed;
            }
        }

        private void ChangeUnit(object? sender, RoutedEventArgs e)
        {
            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                if (this.DataContext is not GTTreeViewUnitItemDto unit)
                {
                    return;
                }

                
                // The chosen unit is stored first, so the save, the environment reset and the
                // messages that follow all see it as current.
                GTAbstractGlobals.CurrentUnits.AddOrReplace(unit);
                GTConfigDb.Instance.SaveLastUsedUnit(GTAbstractGlobals.CurrentUnits);
                GTGlobals.ResetSystemEnvs();
                GTMessenger.Send(new GTPersonalSettingsChanged(unit));
                GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top, false));
                // Queued rather than called directly, so the database message is sent after the
                // steps already in this block.
                GTDispatcherHelper.CheckBeginInvokeOnUI(SendDatabaseSelected);
                GTEnvironmentUtil.SetUnitEnvironmentVariables();
            });
        }




        /// <summary>
        /// Waits 300 ms and sends the directory and file-name parts of the current DatabasePath. If
        /// anything throws, it waits another 300 ms and tries once more; a second failure is
        /// ignored, so the message may never be sent.
        /// </summary>
        private static void SendDatabaseSelected()
        {
            try
            {
                Thread.Sleep(300);
                GTMessenger.Send(new GTDbSelectedMessage(Path.GetDirectoryName(GTDataBase.GetInstance().DatabasePath),
                    Path.GetFileName(GTDataBase.GetInstance().DatabasePath)));
            }
            catch
            {
                try
                {
                    Thread.Sleep(300);
                    GTMessenger.Send(new GTDbSelectedMessage(Path.GetDirectoryName(GTDataBase.GetInstance().DatabasePath),
                        Path.GetFileName(GTDataBase.GetInstance().DatabasePath)));
                }
                catch
                {
                    // ignored
                }
            }
        }
    }
}
