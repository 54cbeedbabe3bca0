using System;
using System.Collections.Generic;
using GARDENOR.Shared.Lics;

namespace GARDENOR.Shared.DApp.Creo
{
    /// <summary>
    /// Licence helpers for Creo projects.
    /// </summary>
    public static class GTCreoAppUtil
    {
        /// <summary>
        /// End of the borrow period of the PTC licence features a Creo start needs, read from the
        /// borrowed licences this machine holds. Null when there are no features or when any one
        /// of them is not borrowed (a start needs all of them); otherwise the earliest end date,
        /// since the project can start offline only until then.
        /// </summary>
        public static DateTime? GetBorrowEndDate(List<string> features, int licVersion)
        {
            if (features == null || features.Count == 0)
                return null;

            DateTime? earliest = null;
            foreach (var feature in features)
            {
                var endDate = GTGlobals.BorrowedLicHolder.GetBorrowEndDate(feature, GTLicType.Ptc, licVersion);
                if (endDate == null)
                    return null;
                if (earliest == null || endDate < earliest)
                    earliest = endDate;
            }

            return earliest;
        }
    }
}
