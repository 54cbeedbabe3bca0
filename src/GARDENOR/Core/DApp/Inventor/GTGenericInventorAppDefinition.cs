/*
 * Describes one Inventor release to the generic app framework. The constructor links definition
 * and strategy both ways by calling strategy.SetDefinition(this). It then fixes the name, display
 * name, executable name and the Inventor auto-group, and parses the release as an integer. The
 * comparison, lookup and path methods forward to the strategy, so their results follow the
 * strategy's own version parsing and registry reading.
 */
using System.Collections.Generic;
using App_Inventor.DApp.Inventor.Enums;
using GARDENOR.Shared.DApp.Generic;
using Shared;
using Shared.AppStatus;
using Shared.DApp.Generic;
using Shared.DB.DTO;
using Shared.Enums;

namespace GARDENOR.Core.DApp.Inventor
{
    /// <summary>
    /// Inventor definition; version, paths and languages are all delegated to the strategy, which
    /// receives this instance in the constructor.
    /// </summary>
    public abstract class GTGenericInventorAppDefinition : GTAbstractDefinition, IGTInventorDefinition
    {
        private const string ExeName = "Inventor.exe";
        public string DisplayName { get; set; }
        public string Exe { get; }
        public string InventorFolder { get; set; }
        public string CommonInvFolder { get; set; }
        public IGTInventorStrategy Strategy { get; }

        protected int ComparableVersion { get; }

        /// <summary>
        /// releaseString must parse as an integer, or the constructor throws. It is stored as both
        /// Release and Version, so the two are equal for every Inventor definition.
        /// </summary>
        protected GTGenericInventorAppDefinition(IGTInventorStrategy strategy, string releaseString) : base(GTAppStates.InventorSyncRunning)
        {
            Strategy = strategy;
            strategy.SetDefinition(this);
            Release = releaseString;
            Version = releaseString;
            ComparableVersion = int.Parse(releaseString);
            AutoGroup = new JalleMexGroup("Inventor",
                GTEnumHelperUtil.GetDefaultSortPos(JalleMexGrouping.Inventor),
                true,
                new GTInventorProjectCreator(),
                GTGroupType.Project);
            Name = "Inventor";
            DisplayName = "Inventor " + releaseString;
            SoftwareType = "";
            Exe = ExeName;
        }

        /// <summary>
        /// Both bounds are inclusive. Release 2024 checked against lowest "2024" and against
        /// highest "2024" gives true both times.
        /// </summary>
        public override bool IsHigherThan(string lowest) => Strategy.GetComparableVersion() >= Strategy.ConvertToComparableVersion(lowest);

        public override bool IsLowerThan(string highest) => Strategy.GetComparableVersion() <= Strategy.ConvertToComparableVersion(highest);

        public override IEnumerable<IGTAppDefinition> FindAll() => Strategy.ReadRegistry();

        /// <summary>
        /// Release and version compare by the same strategy number.
        /// </summary>
        public override long GetComparableRelease() => Strategy.GetComparableVersion();

        public override long GetComparableVersion() => Strategy.GetComparableVersion();

        public override string GetRelease() => Strategy.GetRelease();

        public override string GetVersion() => Strategy.GetVersion();

        public string GetExecFile() => Strategy.GetExecFile();

        public string GetReadOnlyExecFile() => Strategy.GetReadOnlyExecFile();

        public string GetExecutionDir() => Strategy.GetExecutionDir();

        public string GetRegistryVersion() => Strategy.GetRegistryVersion();

        public List<GTInventorLang> GetAllLang() => Strategy.GetAllLangs();

        public List<GTInventorLang> GetInstalledLang() => Strategy.GetInstalledLangs();
    }
}
