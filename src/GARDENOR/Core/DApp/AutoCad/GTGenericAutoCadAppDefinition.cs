/*
 * Holds the data for one AutoCAD variant: plain AutoCAD, Architecture, Mechanical or LT. Names,
 * the executable and the grouping come from attributes on the app id. The strategy, which is given
 * this instance at construction, supplies versions, paths, the registry search and the start
 * command. Version checks compare the values that the strategy turns into comparable longs.
 */
using GARDENOR.Shared.DApp.Generic;
using System;
using System.Collections.Generic;

namespace GARDENOR.Core.DApp.AutoCad
{
    using App_AutoCad.DApp.AutoCad.Enums;
    using global::Shared.AppStatus;
    using global::Shared.DApp.Generic;
    using global::Shared.Enums;

    /// <summary> Class to store autocad specific app informations.
    /// This can be AutoCad, Architecture, Mechanical and Lt </summary>
    public abstract class GTGenericAutoCadAppDefinition : GTAbstractDefinition, IGTAutoCadDefinition
    {
        /// <summary> The AppId </summary>
        public GTAutoCadAppId AppId { get; }

        public String Exe { get; }
        public String InstallPath { get; set; }

        public IGTAutoCadStrategy Strategy { get; }

        /// <summary>
        /// The base class is given the AutoCadSyncRunning state. The strategy is linked back to
        /// this definition before any of its methods are called through here.
        /// </summary>
        protected GTGenericAutoCadAppDefinition(IGTAutoCadStrategy strategy, GTAutoCadAppId appId)
            : base(GTAppStates.AutoCadSyncRunning)
        {
            Strategy = strategy;
            strategy.SetDefinition(this);
            AppId = appId;
            // The group is named from the app id, sorted by the variant's default position, and
            // creates projects through GTAutoCadProjectCreator.
            AutoGroup = new JalleMexGroup(
                GTEnumHelperUtil.GetStringAttribute(appId),
                DefineAutoGroupPos(appId),
                true,
                new GTAutoCadProjectCreator());

            Name = GTEnumHelperUtil.GetStringAttribute(appId);
            SoftwareType = GTEnumHelperUtil.GetStringAttribute(appId);
            Exe = GTEnumHelperUtil.GetExecAttribute(appId);
        }

        public override IEnumerable<IGTAppDefinition> FindAll()
        {
            return Strategy.ReadRegistry();
        }

        /// <summary>
        /// The release and the version both return the same comparable value from the strategy.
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

        public string GetExecutionDir()
        {
            return Strategy.GetExecutionDir();
        }

        /// <summary>
        /// The install directory is the same as the execution directory.
        /// </summary>
        public string GetInstallDir()
        {
            return GetExecutionDir();
        }

        public string GetRelease()
        {
            return Strategy.GetRelease();
        }

        /// <summary>
        /// Both bounds include the limit. If the installed version equals lowest (or highest), both
        /// IsHigherThan and IsLowerThan return true.
        /// </summary>
        public override bool IsHigherThan(string lowest)
        {
            return Strategy.GetComparableVersion() >= Strategy.ConvertToComparableVersion(lowest);
        }

        public override bool IsLowerThan(string highest)
        {
            return Strategy.GetComparableVersion() <= Strategy.ConvertToComparableVersion(highest);
        }

        public string GetAutoCadStartString()
        {
            return Strategy.GetAutoCadStartString();
        }

        public void InitByPath(string path)
        {
            Strategy.SetByPath(path);
        }

        /// <summary>
        /// Only the four listed variants have a sort position. Any other id throws, which makes the
        /// constructor fail.
        /// </summary>
        private static Int32 DefineAutoGroupPos(GTAutoCadAppId appId)
        {
            return appId switch
            {
                GTAutoCadAppId.AutoCad => GTEnumHelperUtil.GetDefaultSortPos(JalleMexGrouping.AutoCad),
                GTAutoCadAppId.Architecture => GTEnumHelperUtil.GetDefaultSortPos(JalleMexGrouping.AutoCadArchitecture),
                GTAutoCadAppId.Mechanical => GTEnumHelperUtil.GetDefaultSortPos(JalleMexGrouping.AutoCadMechanical),
                GTAutoCadAppId.AutoCadLt => GTEnumHelperUtil.GetDefaultSortPos(JalleMexGrouping.AutoCadLt),
                _ => throw new ArgumentOutOfRangeException(nameof(appId), appId, null)
            };
        }
    }
}
