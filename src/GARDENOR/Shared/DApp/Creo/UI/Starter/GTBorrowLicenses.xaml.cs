/*
 * Lets the user pick a borrow period in days and, on Borrow, passes it to four license consumers:
 * a GTBorrowLicenseMessage, the GTFC_BORROW and MPU_BORROW end-date entries in the project's
 * AdditionalEnv, and the Creo borrow variables that are set just before the project is started.
 * Each step re-resolves the weakly held project and silently does nothing if it is gone. The
 * dialog is closed by sending a top-position GTShowFlyout with false and no content.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using GARDENOR.ViewModel;
using Shared.Const;
using Shared.i18n;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Starter.License;
using Shared.Threading;

namespace GARDENOR.Shared.DApp.Creo.UI.Starter
{
    public partial class GTBorrowLicenses : UserControl
    {
        private readonly GTCreoInfoViewModel _model;
        public GTBorrowLicenses(GTCreoInfoViewModel model)
        {
            InitializeComponent();
            _model = model;

            if (_model.Prj.TryGetTarget(out GARDENOR.Core.DApp.Creo.GTCreoProject prj))
            {
                Days.Minimum = 0;

                if (prj.Prj.MaxLicBorrowDuration is { } maxDur && maxDur >= 0)
                    Days.Maximum = maxDur;
                else
                    Days.Maximum = 14;

                if (prj.Prj.DefaultLicBorrowDuration is { } defDur && defDur >= 0)
                    Days.Value = defDur;
                else
                    Days.Value = 10;

                StartDate.Text = DateTime.Now.ToString("D");
                EndDate.Text = DateTime.Now.AddDays(Days.Value ?? 0).ToString("D");
            }
        }

        private void Borrow(object sender, RoutedEventArgs e)
        {
            // The GTFC and MPU entries are written before DoBorrowCreo calls prj.Start, so they
            // are already in AdditionalEnv at that point. A null Days.Value becomes 0 days in the
            // other steps but an empty string for Creo.
            DoBorrowGardenor();
            DoBorrowGtfc();
            DoBorrowMpu();
            DoBorrowCreo(Days.Value.ToString());
            DoClose();
        }
        private void Close(object sender, RoutedEventArgs e)
        {
            GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top, false, null, null));
        }

        private void DoBorrowCreo(string days)
        {
            if (_model.Prj.TryGetTarget(out GARDENOR.Core.DApp.Creo.GTCreoProject prj))
            {
                prj.App.AdditionalEnv["LM_BORROW_DURATION"] = days;
                prj.App.AdditionalEnv["PRO_ALLOW_EARLY_RETURN"] = "true";
                prj.App.Borrow = true;
                prj.Start(new GTStarterAppLicenseContext());
            }
        }
        private void DoBorrowGtfc()
        {
            if (_model.Prj.TryGetTarget(out GARDENOR.Core.DApp.Creo.GTCreoProject prj))
                prj.App.AdditionalEnv["GTFC_BORROW"] = DateTime.Now.AddDays(Days.Value ?? 0).ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture);
        }
        private void DoBorrowGardenor()
        {
            if (_model.Prj.TryGetTarget(out GARDENOR.Core.DApp.Creo.GTCreoProject prj))
                GTMessenger.Send(new GTBorrowLicenseMessage(Days.Value ?? 0, prj.LicenseContext));
        }
        private void DoBorrowMpu()
        {
            if (_model.Prj.TryGetTarget(out GARDENOR.Core.DApp.Creo.GTCreoProject prj))
                prj.App.AdditionalEnv["MPU_BORROW"] = DateTime.Now.AddDays(Days.Value ?? 0).ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture);
        }

        private static void DoClose()
        {
            GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top, false, null, null));
        }

        /// <summary>
        /// Recomputes the end date from the current time on every change of the day count; a null
        /// value counts as 0 days, which gives today.
        /// </summary>
        private void SetEndDate(object sender, RoutedPropertyChangedEventArgs<double?> e)
        {
            EndDate.Text = DateTime.Now.AddDays(Days.Value ?? 0).ToString("D");
        }
    }
}
