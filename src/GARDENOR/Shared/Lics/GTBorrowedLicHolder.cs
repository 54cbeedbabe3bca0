using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GARDENOR.Shared.DApp.Creo;
using GARDENOR.Shared.Util;
using NLog;
using Shared.AppStatus;
using Shared.DApp.Generic;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Starter.License;
using Shared.Util;

namespace GARDENOR.Shared.Lics
{
    /// <summary>
    /// Holds the licences borrowed to this computer (feature, licence type, end date) as last read
    /// by ReRead, and tells until when a feature is borrowed. A null end date means "not
    /// borrowed"; a borrow whose end date has passed no longer counts. While one counts, the app
    /// status holds Borrow, which shows "Return borrowed licenses" in the settings menu. It also
    /// borrows (GTBorrowLicenseMessage) and returns (GTReturnBorrowedLicenses) licences.
    /// </summary>
    public class GTBorrowedLicHolder
    {
        /// <summary>The licence types of the vendor daemons whose borrowed licences count.</summary>
        private static readonly Dictionary<string, GTLicType> Vendors = new Dictionary<string, GTLicType>(StringComparer.OrdinalIgnoreCase)
        {
            { "ptc_d", GTLicType.Ptc },
            { "SW_D", GTLicType.SolidWorks }
        };

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly object _lock = new object();
        private List<GTBorrowedLic> _borrowed = new List<GTBorrowedLic>();

        public GTBorrowedLicHolder()
        {
            GTMessenger.Register<GTBorrowLicenseMessage>(this, (_, msg) => Borrow(msg.LicenseContext, msg.Days));
            GTMessenger.Register<GTReturnBorrowedLicenses>(this, (_, _) => Task.Run(() => ReturnAll(LmUtilExe())));
        }

        /// <summary>Reads the borrow records again; the old ones are dropped.</summary>
        public void ReRead()
        {
            ReRead(LmUtilExe());
        }

        /// <summary>
        /// Reads the borrow records that the licence client (lmutil) lists; the old ones are
        /// dropped. The app status holds Borrow while one of them counts.
        /// </summary>
        internal void ReRead(string lmUtilExe)
        {
            var read = ReadBorrowRecords(lmUtilExe);
            lock (_lock)
            {
                _borrowed = read;
            }

            if (Find(x => true) != null)
                GTMessenger.Send(new GTAddAppStatus(GTAppStates.Borrow));
            else
                GTMessenger.Send(new GTRemoveAppStatus(GTAppStates.Borrow));
        }

        /// <summary>
        /// Gives the borrowed licences back before their end date: the program's own features
        /// through the licence manager, which shows a refusal, and the listed PTC and SolidWorks
        /// licences through lmutil. The projects are then loaded again, so that they read what is
        /// still borrowed.
        /// </summary>
        internal void ReturnAll(string lmUtilExe)
        {
            foreach (var ctx in OwnFeatures(new GTCreoLicenseContext()))
                GTGlobals.LicenseManager.ReturnBorrowedLicense(ctx);

            List<GTBorrowedLic> borrowed;
            lock (_lock)
            {
                borrowed = _borrowed.Where(x => x.EndDate >= DateTime.Now).ToList();
            }

            foreach (var lic in borrowed)
            {
                GTLicToolRunner.Run(lmUtilExe, "lmborrow -return " + lic.Feature, 0, out _);
            }

            GTMessenger.Send(new GTLoadProjectsMessage());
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

        /// <summary>
        /// As GetBorrowEndDate(feature, type): the licence client lists no version, so a borrowed
        /// feature counts for every version.
        /// </summary>
        public DateTime? GetBorrowEndDate(string feature, GTLicType type, int version)
        {
            return GetBorrowEndDate(feature, type);
        }

        /// <summary>
        /// Borrows the program's own features for the given days through the licence manager,
        /// which shows a refusal.
        /// </summary>
        private static void Borrow(IGTLicenseContext licenseContext, double days)
        {
            foreach (var ctx in OwnFeatures(licenseContext))
                GTGlobals.LicenseManager.BorrowLicense(ctx, days);
        }

        /// <summary>
        /// The program's own features that a borrow takes: the feature of the CAD program and, with
        /// units, the Starter's extension, as GTBorrowInfo reads them.
        /// </summary>
        private static IEnumerable<IGTLicenseContext> OwnFeatures(IGTLicenseContext cadContext)
        {
            return GTGlobals.UseUnits()
                ? new[] { cadContext, new GTStarterAppLicenseContext() }
                : new[] { cadContext };
        }

        /// <summary>
        /// lmutil from the program's resources, written to the temp folder; empty when the copy
        /// cannot be written or its signature does not verify, so that none is run.
        /// </summary>
        private static string LmUtilExe()
        {
            try
            {
                return GTResourceExtractor.Extract(Properties.Resources.lmutil, GTAppUtil.GetTempFolder(), "lmutil.exe", true)
                    ? Path.Combine(GTAppUtil.GetTempFolder(), "lmutil.exe")
                    : string.Empty;
            }
            catch (Exception e)
            {
                Logger.Warn("lmutil can not be used: {0}", e.Message);
                return string.Empty;
            }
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
        /// The licences that the licence client on this computer lists as borrowed ("lmutil
        /// lmborrow -status": vendor, feature and end date a line), those of the vendors in
        /// Vendors: PTC (ptc_d) and SolidWorks (SW_D).
        /// </summary>
        private static List<GTBorrowedLic> ReadBorrowRecords(string lmUtilExe)
        {
            var records = new List<GTBorrowedLic>();
            var output = GTLicToolRunner.Run(lmUtilExe, "lmborrow -status", 0, out _) ?? string.Empty;
            foreach (var line in output.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                // "ptc_d   PROE_Engineer   20-mar-2031 17:00"; the headings have no date.
                var split = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (split.Length >= 4 && Vendors.TryGetValue(split[0], out var type) &&
                    DateTime.TryParseExact(split[split.Length - 2] + " " + split[split.Length - 1], "d-MMM-yyyy H:mm",
                        CultureInfo.InvariantCulture, DateTimeStyles.None, out var endDate))
                {
                    records.Add(new GTBorrowedLic { EndDate = endDate, Feature = split[1], Type = type });
                }
            }

            return records;
        }

        /// <summary>One borrowed licence.</summary>
        private sealed class GTBorrowedLic
        {
            public DateTime EndDate { get; set; }
            public string Feature { get; set; }
            public GTLicType Type { get; set; }
        }
    }
}
