/*
 * Generic base that pairs a CoCreate application definition with its strategy. The constructor
 * hands this instance to strategy.SetDefinition, so every query here delegates to the strategy,
 * which reads its answers back from this definition's properties. Version checks compare the
 * strategy's comparable number for this definition with the converted limit string.
 */
using System.Collections.Generic;
using GARDENOR.Shared.DApp.Generic;
using Shared;
using Shared.AppStatus;
using Shared.DApp;
using Shared.DApp.Generic;

namespace GARDENOR.Core.DApp.CoCreate
{
    public abstract class GTGenericCoCreateAppDefinition<S> : GTAbstractDefinition, IGTCoCreateDefinition
        where S : IGTCoCreateStrategy
    {
        protected double ComparableVersion { get; set; }
        public string Exe { get; protected set; }

        public string SoftwareVersion { get; set; }

        public S Strategy { get; }

        public string Title { get; set; }

        protected GTGenericCoCreateAppDefinition(S strategy, GTAppStates flag) : base(flag)
        {
            Strategy = strategy;
            strategy.SetDefinition(this);
        }

        /// <summary>
        /// Returns new definitions built from the registry, not this instance.
        /// </summary>
        public override IEnumerable<IGTAppDefinition> FindAll()
        {
            return Strategy.ReadRegistry();
        }

        /// <summary>
        /// Release and version comparisons both use the same strategy value.
        /// </summary>
        public override long GetComparableRelease()
        {
            return Strategy.GetComparableVersion();
        }

        public override long GetComparableVersion()
        {
            return Strategy.GetComparableVersion();
        }

        public string GetExecFile()
        {
            return Strategy.GetExecFile();
        }

        public string GetRelease()
        {
            return Strategy.GetRelease();
        }

        public string GetVersion()
        {
            return Strategy.GetVersion();
        }

        public override bool IsHigherThan(string lowest)
        {
            return Strategy.GetComparableVersion() >= Strategy.ConvertToComparableVersion(lowest);
        }

        public override bool IsLowerThan(string highest)
        {
            return Strategy.GetComparableVersion() <= Strategy.ConvertToComparableVersion(highest);
        }

        public List<string> GetAllLang()
        {
            return Strategy.GetAllLangs();
        }

        public string GetExecutionDir()
        {
            return Strategy.GetExecutionDir();
        }

        public string GetInstallDir()
        {
            return Strategy.GetInstallDir();
        }

        public List<string> GetInstalledLang()
        {
            return Strategy.GetInstalledLangs();
        }
    }
}
