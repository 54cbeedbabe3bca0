using System;
using System.Collections.Generic;
using System.Linq;

namespace GARDENOR.Shared.Lics
{
    /// <summary>
    /// Holds the licences borrowed to this computer (feature, licence type, version, end date) as
    /// last read by ReRead, and tells until when a feature is borrowed. A null end date means "not
    /// borrowed"; a borrow whose end date has passed no longer counts.
    /// </summary>
    public class GTBorrowedLicHolder
    {
        private readonly object _lock = new object();
        private List<GTBorrowedLic> _borrowed = new List<GTBorrowedLic>();

        /// <summary>Reads the borrow records again; the old ones are dropped.</summary>
        public void ReRead()
        {
            var read = ReadBorrowRecords();
            lock (_lock)
            {
                _borrowed = read;
            }
        }

        /// <summary>
        /// The end date that covers all the given features: the earliest of their end dates, or
        /// null when one of them is not borrowed.
        /// </summary>
        public DateTime? GetBorrowEndDate(List<string> features, GTLicType type)
        {
            if (features == null || features.Count == 0)
                return null;

            DateTime? end = null;
            foreach (var feature in features)
            {
                var date = Find(x => x.Type == type && string.Equals(x.Feature, feature, StringComparison.OrdinalIgnoreCase));
                if (date == null)
                    return null;
                if (end == null || date < end)
                    end = date;
            }

            return end;
        }

        /// <summary>
        /// The earliest end date of the borrowed features whose name starts with the given text
        /// (for example "gtfc" or "gt_"), or null when none is borrowed.
        /// </summary>
        public DateTime? GetBorrowEndDate(string feature, GTLicType type)
        {
            return Find(x => x.Type == type && StartsWith(x, feature));
        }

        /// <summary>As GetBorrowEndDate(feature, type), for the given licence version only.</summary>
        public DateTime? GetBorrowEndDate(string feature, GTLicType type, int version)
        {
            return Find(x => x.Type == type && x.Version == version && StartsWith(x, feature));
        }

        private static bool StartsWith(GTBorrowedLic lic, string feature)
        {
            return !string.IsNullOrEmpty(feature) && lic.Feature != null &&
                   lic.Feature.StartsWith(feature, StringComparison.OrdinalIgnoreCase);
        }

        private DateTime? Find(Func<GTBorrowedLic, bool> match)
        {
            lock (_lock)
            {
                var now = DateTime.Now;
                var ends = _borrowed.Where(x => x.EndDate >= now).Where(match).Select(x => x.EndDate).ToList();
                return ends.Count == 0 ? (DateTime?)null : ends.Min();
            }
        }

        /// <summary>
        /// The program names no store of the borrow records on this computer: the borrow dialogs
        /// only hand LM_BORROW_DURATION, GTFC_BORROW and MPU_BORROW to the started CAD program or
        /// start the vendor's borrow wizard (swlmwiz.exe), and the program's own licence server,
        /// which would keep the gardenor_* borrows, is a stand-in that always refuses. So nothing
        /// is read here, and no feature counts as borrowed.
        /// </summary>
        private static List<GTBorrowedLic> ReadBorrowRecords()
        {
            return new List<GTBorrowedLic>();
        }

        /// <summary>One borrowed licence.</summary>
        private sealed class GTBorrowedLic
        {
            public DateTime EndDate { get; set; }
            public string Feature { get; set; }
            public GTLicType Type { get; set; }
            public int? Version { get; set; }
        }
    }
}
