/*
 * Describes the "Apps" software type, holding the executable and working directory that
 * GTFreeStyleApp reads. It carries no version: release and version are zero or empty, and both
 * range checks return true, so it passes any lowest or highest bound. FindAll discovers nothing
 * and returns an empty list.
 */
using System.Collections.Generic;
using GARDENOR.Shared.DApp.FreeStyle;
using GARDENOR.Shared.DApp.Generic;
using Shared.DApp.Generic;
using Shared.DB.DTO;

namespace GARDENOR.Core.DApp.FreeStyle
{
    public class GTFreeStyleAppDefinition : GTAbstractDefinition, IGTAppDefinition
    {
        private readonly string _executable;
        private readonly string _executionDir;

        public string InstallDir { get; set; }

        public GTFreeStyleAppDefinition()
        {
            // Every instance builds its own group object with a project creator, including
            // instances from the two-argument constructor, which chains here.
            AutoGroup = new JalleMexGroup("Apps", 150, true, new GTFreeStyleProjectCreator(),
                GTGroupType.Project);
            Name = "Apps";
            SoftwareType = "Apps";
        }

        /// <summary>
        /// The parameterless constructor leaves both fields null, so GetExecFile returns null and
        /// GetExecutionDir's null leads the app to use the current directory.
        /// </summary>
        public GTFreeStyleAppDefinition(string workingDir, string executable) : this()
        {
            _executionDir = workingDir;
            _executable = executable;
        }

        public override IEnumerable<IGTAppDefinition> FindAll()
        {
            return new List<IGTAppDefinition>(0);
        }

        public override long GetComparableRelease()
        {
            return 0;
        }

        public override long GetComparableVersion()
        {
            return 0;
        }

        public string GetRelease()
        {
            return string.Empty;
        }

        public string GetVersion()
        {
            return string.Empty;
        }

        public override bool IsHigherThan(string lowest)
        {
            return true;
        }

        public override bool IsLowerThan(string highest)
        {
            return true;
        }

        public string GetExecFile()
        {
            return _executable;
        }

        public string GetExecutionDir()
        {
            return _executionDir;
        }
    }
}
