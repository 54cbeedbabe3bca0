/*
 * Describes an Illustrate installation through its install path, executable name and a combined
 * IllustrateVersion string. The release and version are cut from fixed positions in that string:
 * characters 0 to 3 give the release and everything from index 5 gives the version. Both can be
 * turned into a number for comparison, major * 1000 + minor * 100. FindAll yields no definitions,
 * so instances of this class are only ever filled in directly.
 */
using System.Collections.Generic;
using System.IO;
using Shared.DApp.Generic;
using GARDENOR.Shared.DApp.Generic;
using Shared.DB.DTO;

namespace GARDENOR.Core.DApp.Illustrate
{
    public class GTIllustrateAppDefinition : GTAbstractDefinition, IGTIllustrateDefinition
    {
        public GTIllustrateAppDefinition()
        {
            AutoGroup = new JalleMexGroup("Illustrate", 300, true, new GTGenericProjectCreator(),
                GTGroupType.Project);
            Name = "Illustrate";
            SoftwareType = "Illustrate";
        }

        public string Executable { get; set; }

        public string IllustrateVersion { get; set; }

        public string InstallPath { get; set; }

        public override IEnumerable<IGTAppDefinition> FindAll()
        {
            return new List<IGTAppDefinition>();
        }

        public override long GetComparableRelease()
        {
            // Example: a release of "5.3" splits into "5" and "3" and gives 5 * 1000 + 3 * 100 =
            // 5300. A value without a dot, or with a non-numeric part, lands in the catch and
            // gives 0.
            var vParts = GetRelease().Split('.');
            try
            {
                return int.Parse(vParts[0]) * 1000 + int.Parse(vParts[1]) * 100;
            }
            catch
            {
                return 0;
            }
        }

        public override long GetComparableVersion()
        {
            // Uses the same formula as the release, applied to the tail of IllustrateVersion. For
            // example, "4.5" gives 4500.
            var vParts = GetVersion().Split('.');
            try
            {
                return int.Parse(vParts[0]) * 1000 + int.Parse(vParts[1]) * 100;
            }
            catch
            {
                return 0;
            }
        }

        public string GetRelease()
        {
            // IllustrateVersion must be at least four characters long. Example: "12.3-4.5" gives
            // "12.3", which splits into two parts and is passed on as "5.3". A prefix that has no
            // single dot is returned unchanged.
            var release = IllustrateVersion.Substring(0, 4);
            var releaseParts = release.Split('.');
            return releaseParts.Length == 2 ? GetCorrectedVersion(releaseParts) : release;
        }

        public string GetVersion()
        {
            // Takes everything from index 5 onward, so "12.3-4.5" yields "4.5". The character at
            // index 4 is skipped.
            return IllustrateVersion.Substring(5);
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
            return Path.Combine(InstallPath, "bin", Executable);
        }

        public string GetExecutionDir()
        {
            return InstallPath;
        }

        public string GetInstallDir()
        {
            return InstallPath;
        }

        private static string GetCorrectedVersion(IReadOnlyList<string> vParts)
        {
            try
            {
                // Subtracts 7 from the major part and keeps the minor part as text. If the major
                // part is not an integer, the parts are simply rejoined with a dot.
                return $"{int.Parse(vParts[0]) - 7}.{vParts[1]}";
            }
            catch
            {
                return vParts[0] + "." + vParts[1];
            }
        }
    }
}
