/*
 * Fetch rereads the borrowed license holder, then fills the date strings and visibility a view
 * binds to.
 */
using Shared.ViewModel;
using GARDENOR.Shared.Lics;
using PostSharp.Patterns.Model;
using System.Collections.Generic;
using System.Windows;

namespace GARDENOR.ViewModel
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTBorrowInfo : GTBindableBaseNoValidation
    {
        public string GtfcEndDate { get; set; }
        public Visibility GtfcVisibility { get; set; }
        public string GardenorEndDate { get; set; }

        public void Fetch()
        {
            GTGlobals.BorrowedLicHolder.ReRead();
            // With units enabled, the Gardenor date covers both products; otherwise only
            // "gardenor_creo".
            var list = GTGlobals.UseUnits() ? (new List<string>() { "gardenor_creo", "gardenor_adv_ext" }) : (new List<string>() { "gardenor_creo" });
            var endDate = GTGlobals.BorrowedLicHolder.GetBorrowEndDate(list, GTLicType.Genius);
            // "d" gives the current culture's short date; no end date yields an empty string.
            GardenorEndDate = endDate?.Date.ToString("d") ?? "";
            // The "gt_" date is the baseline: the "gtu" and "gtfc" dates replace the text only
            // when strictly earlier than it, so with no "gt_" date the comparisons are false and
            // the text stays empty.
            var enddate = endDate = GTGlobals.BorrowedLicHolder.GetBorrowEndDate(
                "gt_", GTLicType.Genius);
            GtfcEndDate = endDate?.Date.ToString("d") ?? "";
            endDate = GTGlobals.BorrowedLicHolder.GetBorrowEndDate(
                "gtu", GTLicType.Genius);
            GtfcEndDate = (endDate != null && endDate < enddate) ?
                endDate.Value.Date.ToString("d") : GtfcEndDate;
            endDate = GTGlobals.BorrowedLicHolder.GetBorrowEndDate(
                "gtfc", GTLicType.Genius);
            GtfcEndDate = (endDate != null && endDate < enddate) ?
                endDate.Value.Date.ToString("d") : GtfcEndDate;
            // Hidden exactly when the text is empty.
            GtfcVisibility = !string.IsNullOrEmpty(GtfcEndDate) ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
