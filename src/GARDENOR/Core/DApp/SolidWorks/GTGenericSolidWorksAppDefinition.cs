/*
 * Describes one SolidWorks installation by forwarding nearly every query to an injected strategy.
 * The constructor first hands the definition to the strategy through SetDefinition. It then fixes
 * the display name, release string, executable name and a project auto group. Version comparison,
 * registry discovery through FindAll, paths, releases and language lists all come from the
 * strategy. What they return therefore depends on the state the strategy holds, for example after
 * InitByPath.
 */
using System.Collections.Generic;
using App_SolidWorks.DApp.SolidWorks.Enums;
using GARDENOR.Shared.DApp.Generic;
using Shared;
using Shared.AppStatus;
using Shared.DApp.Generic;
using Shared.DB.DTO;
using Shared.Enums;

namespace GARDENOR.Core.DApp.SolidWorks
{
    public abstract class GTGenericSolidWorksAppDefinition : GTAbstractDefinition, IGTSolidWorksDefinition, IGTAppDefinition
    {
        private const string ExeName = "SLDWORKS.exe";
        public string DisplayName { get; set; }
        public abstract string LicVersion { get; }
        public string Exe { get; }

        public string SolidWorksFolder { get; set; }
        public IGTSolidWorksStrategy Strategy { get; }

        protected int ComparableVersion { get;}

        protected GTGenericSolidWorksAppDefinition(IGTSolidWorksStrategy strategy, string releaseString) : base(GTAppStates.SolidWorksSyncRunning)
        {
            Strategy = strategy;
            // The strategy receives this object before Release, AutoGroup, Name and Exe are
            // assigned, so it holds a reference to a partly built definition until the constructor
            // ends.
            strategy.SetDefinition(this);
            Release = releaseString;
            AutoGroup = new JalleMexGroup("SolidWorks",
                GTEnumHelperUtil.GetDefaultSortPos(JalleMexGrouping.SolidWorks),
                true,
               new GTSolidWorksProjectCreator(),
               GTGroupType.Project);
            Name = "SolidWorks";
            SoftwareType = "";
            Exe = ExeName;
        }

        /// <summary>
        /// The test is inclusive. If both the installed and the lowest version convert to the same
        /// number, this returns true.
        /// </summary>
        public override bool IsHigherThan(string lowest)
        {
            return  Strategy.GetComparableVersion() >= Strategy.ConvertToComparableVersion(lowest);
        }

        /// <summary>
        /// The test is inclusive here too. An installed version equal to highest counts as lower.
        /// </summary>
        public override bool IsLowerThan(string highest)
        {
            return Strategy.GetComparableVersion() <= Strategy.ConvertToComparableVersion(highest);
        }

        public override IEnumerable<IGTAppDefinition> FindAll()
        {
            return Strategy.ReadRegistry();
        }

        /// <summary>
        /// Release and version comparison both return the strategy's comparable version, so the two
        /// results are always equal.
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

        public List<GTSolidWorksLang> GetAllLang()
        {
            return Strategy.GetAllLangs();
        }

        public string GetExecutionDir()
        {
            return Strategy.GetExecutionDir();
        }

        public List<GTSolidWorksLang> GetInstalledLang()
        {
            return Strategy.GetInstalledLangs();
        }

        public void InitByPath(string path)
        {
           Strategy.SetByPath(path);
       }
    }
}
