/*
 * Describes a KeyShot installation: the constructor fixes its name, software type and project
 * group. CurrentVersion is split into a three-character release part and the remainder. Both
 * version-range checks are overridden to accept any bound.
 */
using Shared.DApp.Generic;
using Shared.DB.DTO;
using Shared.Enums;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.KeyShot;

namespace GARDENOR.Core.DApp.KeyShot {
    /// <summary>
    /// Just a marker that the Software was configured for KeyShot
    /// </summary>
    public class GTGenericKeyShotAppDefinition : GTGenericLuxeonAppDefinition {

        #region Constructors and Destructors

        public GTGenericKeyShotAppDefinition() {
            AutoGroup = new JalleMexGroup("KeyShot", 500, true, new GTGenericProjectCreator(), GTGroupType.Project);

            Name = "KeyShot";
            SoftwareType = "KeyShot";
        }

        #endregion Constructors and Destructors

        #region Public Methods

        /// <summary>
        /// Takes the first three characters of CurrentVersion, so "12345" gives "123". A version
        /// shorter than three characters makes Substring throw.
        /// </summary>
        public string GetRelease() {
            return CurrentVersion.Substring(0, 3);
        }

        /// <summary>
        /// Returns everything after the first three characters, so "12345" gives "45". For exactly
        /// three characters it returns an empty string.
        /// </summary>
        public string GetVersion() {
            return CurrentVersion.Substring(3);
        }

        /// <summary>
        /// Returns true for any argument, including null, so no lower bound excludes this
        /// definition.
        /// </summary>
        public override bool IsHigherThan(string lowest) {
            return true;
        }

        public override bool IsLowerThan(string highest) {
            return true;
        }

        #endregion Public Methods
    }
}
