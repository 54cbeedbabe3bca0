/*
 * Provides a definition base that delegates every version and path query to its strategy. The
 * constructor hands this object to strategy.SetDefinition, so the strategy reads this definition's
 * Path, Exe and SoftwareVersion. Subclass constructors run after this one, so those values are set
 * after registration. The strategy reads them only when it is queried.
 */
using System.Collections.Generic;
using Shared.AppStatus;
using Shared.DApp.Generic;
using Shared.Util;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.Generic.ConfigTasks;

namespace GARDENOR.Core.DApp.CedDrafting {
    public abstract class GTGenericCoCreateAppDefinition<S> : GTAbstractDefinition, IGTCoCreateDefinition where S : IGTCoCreateStrategy {
        protected double ComparableVersion { get; set; }
        public string Exe { get; protected set; }
        public string SoftwareVersion { get; set; }
        protected S Strategy { get; }
        public string Title { get; set; }

        protected GTGenericCoCreateAppDefinition(S strategy, GTAppStates flag) : base(flag) {
            Strategy = strategy;
            strategy.SetDefinition(this);
        }

        public override IEnumerable<IGTAppDefinition> FindAll() {
            // Returns new definition instances built by the strategy, not this object.
            return Strategy.ReadRegistry();
        }

        public override long GetComparableRelease() {
            // Release and version comparisons use the same strategy value.
            return Strategy.GetComparableVersion();
        }

        public override long GetComparableVersion() {
            return Strategy.GetComparableVersion();
        }

        public string GetExecFile() {
            return Strategy.GetExecFile();
        }

        public string GetRelease() {
            return Strategy.GetRelease();
        }

        public string GetVersion() {
            return Strategy.GetVersion();
        }

        public override bool IsHigherThan(string lowest) {
            // The comparison is inclusive, so a version equal to lowest counts as higher.
            return Strategy.GetComparableVersion() >= Strategy.ConvertToComparableVersion(lowest);
        }

        public override bool IsLowerThan(string highest) {
            // The comparison is inclusive, so a version equal to highest counts as lower.
            return Strategy.GetComparableVersion() <= Strategy.ConvertToComparableVersion(highest);
        }

        public string GetExecutionDir() {
            return Strategy.GetExecutionDir();
        }

        public string GetInstallDir() {
            return Strategy.GetInstallDir();
        }
    }
}
