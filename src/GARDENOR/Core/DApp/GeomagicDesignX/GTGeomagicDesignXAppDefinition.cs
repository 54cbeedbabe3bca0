/*
 * Describes one installed GeomagicDesignX from a version string and an install path. The release
 * and version values are cut out of the version string by its length and then turned into numbers
 * for comparison. The executable and execution directory both come from InstallPath. FindAll
 * returns an empty list, and both range checks return true whatever bound they receive.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Shared.DApp.Generic;
using Shared.DB.DTO;
using Shared.DB.Model;
using Shared.Util;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.Generic.App;
using GARDENOR.Shared.DApp.Generic.ViewModel;
using GARDENOR.Shared.DApp.Illustrate.UI;
using GARDENOR.Shared.DB.DTO;

namespace GARDENOR.Core.DApp.GeomagicDesignX {
    /// <summary>
    /// Contains information about a installed GeomagicDesignX version.
    /// </summary>
    public class GTGeomagicDesignXAppDefinition : GTAbstractDefinition, IGTGeomagicDesignXDefinition {
        /// <summary>
        /// Both GetRelease and GetVersion read this field, so a null value makes them throw on
        /// Length.
        /// </summary>
        public string GeomagicDesignXVersion { get; set; }
        public string InstallPath { get; set; }
        private const string ExeFile = "GeomagicDesignX.exe";

        public GTGeomagicDesignXAppDefinition() {
            // The group name is the same literal used for Name and SoftwareType.
            AutoGroup = new JalleMexGroup("GeomagicDesignX", 800, true, new GTGenericProjectCreator(), GTGroupType.Project);
            Name = "GeomagicDesignX";
            SoftwareType = "GeomagicDesignX";
        }

        public override IEnumerable<IGTAppDefinition> FindAll() {
            return new List<IGTAppDefinition>();
        }

        public override long GetComparableRelease() {
            // GetRelease is called before the try block, so an exception from Substring is not
            // caught here. Only parse and index failures fall back to 0.
            string[] split = GetRelease().Split('.');
            try {
                // For example, "12.3.4" is longer than five characters, so the release is "12.3"
                // and the result is 12*1000 + 3*100 = 12300. A release with no dot, such as
                // "2022", has no split[1], so the method returns 0.
                return (int.Parse(split[0]) * 1000) + ((int.Parse(split[1])) * 100L);
            } catch  {
                return 0L;
            }
        }

        public override long GetComparableVersion() {
            try {
                // For example, "1.2.3" is five characters, so the version is "3" and the result is
                // 3. Text that will not parse, such as "12.3", returns 0.
                return long.Parse(GetVersion());
            } catch {
                return 0L;
            }
        }
        
        public string GetRelease() {
            // Strings longer than five characters keep their first four characters, for example
            // "12.3.4" becomes "12.3". Shorter strings keep their first three, for example "1.2.3"
            // becomes "1.2".
            return GeomagicDesignXVersion.Length > 5
                ? GeomagicDesignXVersion.Substring(0, 4)
                : GeomagicDesignXVersion.Substring(0, 3);
        }

        public string GetVersion() {
            // Strings longer than five characters give the same four characters as GetRelease.
            // Shorter strings give everything from index 4 on.
            return GeomagicDesignXVersion.Length > 5
                ? GeomagicDesignXVersion.Substring(0, 4)
                : GeomagicDesignXVersion.Substring(4);
        }

        public override bool IsHigherThan(string lowest) {
            return true;
        }

        public override bool IsLowerThan(string highest) {
            return true;
        }

        public string GetExecFile() {
            return Path.Combine(InstallPath, ExeFile);
        }

        public string GetExecutionDir() {
            return InstallPath;
        }

        public string GetInstallDir() {
            return InstallPath;
        }
    }
}
