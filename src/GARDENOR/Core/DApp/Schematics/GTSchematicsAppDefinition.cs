using System.Collections.Generic;
using System.IO;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.Schematics;
using Shared.DApp.Generic;
using Shared.DB.DTO;
using Shared.Extensions;

namespace GARDENOR.Core.DApp.Schematics
{
    /// <summary>
    /// Describes one Creo Schematics installation. The definition builder fills InstallPath,
    /// SchematicsRelease and Shipcode from the registry; the executable is expected at
    /// InstallPath\bin\creoschematics.exe.
    /// </summary>
    public class GTSchematicsAppDefinition : GTAbstractDefinition, IGTSchematicsDefinition
    {
        private const string ExeFile = GTSchematicsConsts.ProcessName + ".exe";

        public GTSchematicsAppDefinition()
        {
            // Auto group "Schematics" with order value 400, holding Project-type groups.
            AutoGroup = new JalleMexGroup(GTSchematicsConsts.Name, 400, true, new GTGenericProjectCreator(), GTGroupType.Project);
            Name = GTSchematicsConsts.Name;
            SoftwareType = GTSchematicsConsts.Name;
        }

        public string InstallPath { get; set; }

        public string SchematicsRelease { get; set; }

        public string Shipcode { get; set; }

        /// <summary>
        /// Returns no definitions; the registry is read by GTSchematicsDefinitionBuilder.
        /// </summary>
        public override IEnumerable<IGTAppDefinition> FindAll()
        {
            return new List<IGTAppDefinition>(0);
        }

        /// <summary>
        /// Major times 1000 plus minor times 100, e.g. "4.0" gives 4000; a missing or non-numeric
        /// part gives 0.
        /// </summary>
        public override long GetComparableRelease()
        {
            var releaseParts = (GetRelease() ?? string.Empty).Split('.');
            try
            {
                return int.Parse(releaseParts[0]) * 1000 + int.Parse(releaseParts[1]) * 100L;
            }
            catch
            {
                return 0;
            }
        }

        public override long GetComparableVersion()
        {
            return GetComparableRelease();
        }

        public string GetExecFile()
        {
            return Path.Combine(GetExecutionDir(), ExeFile);
        }

        public string GetExecutionDir()
        {
            // Path.Combine throws when InstallPath is null, so it has to be set first.
            return Path.Combine(InstallPath, "bin");
        }

        public string GetInstallDir()
        {
            return InstallPath;
        }

        public override string GetRelease()
        {
            return SchematicsRelease;
        }

        /// <summary>
        /// The shipcode when one is known, otherwise the release.
        /// </summary>
        public override string GetVersion()
        {
            return Shipcode.IsEmpty() ? SchematicsRelease : Shipcode;
        }

        /// <summary>
        /// Both range checks always pass, so every version counts as in range.
        /// </summary>
        public override bool IsHigherThan(string lowest)
        {
            return true;
        }

        public override bool IsLowerThan(string highest)
        {
            return true;
        }
    }
}
