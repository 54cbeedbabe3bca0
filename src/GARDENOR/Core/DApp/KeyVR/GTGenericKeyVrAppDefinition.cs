/*
 * Describes an installed KeyShot setup for the KeyVR app. The constructor sets the name and
 * software type and builds the project group, and the version methods turn CurrentVersion into
 * numbers that can be compared. The bounds checks accept any version.
 */
using GARDENOR.Shared.DApp.Generic;
using System;
using System.Collections.Generic;
using GARDENOR.Shared.DApp.KeyShot;
using Shared.DApp.Generic;
using Shared.DB.DTO;
using Shared.Enums;
using Shared.Util;
using GARDENOR.Shared.DApp.Project;

namespace GARDENOR.Core.DApp.KeyVR
{
    public class GTGenericKeyVrAppDefinition : GARDENOR.Shared.DApp.KeyShot.GTGenericLuxeonAppDefinition
    {
        public string InstallDir { get; set; }

        public GTGenericKeyVrAppDefinition()
        {
            AutoGroup = new JalleMexGroup("KeyShot", 500, true, new GTGenericProjectCreator(), GTGroupType.Project);
           
            Name = SoftwareType = "KeyShot";
        }

        #region implemented abstract members of GTAbstractAppDefinition

        public override IEnumerable<IGTAppDefinition> FindAll()
        {
            return new List<IGTAppDefinition>(0);
        }

        /// <summary>
        /// Parses the first two dot-separated parts: "9.2" gives 9*1000 + 2*100 = 9200, while a
        /// version with one part or a non-numeric part gives 0.
        /// </summary>
        public override long GetComparableRelease()
        {
            string[] releases = GetRelease().Split(new[] { '.' });
            try
            {
                return (int.Parse(releases[0]) * 1000) + (int.Parse(releases[1]) * 100);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Parses the whole CurrentVersion as one integer, so a dotted value such as "9.2" fails to
        /// parse and returns 0.
        /// </summary>
        public override long GetComparableVersion()
        {
            try
            {
                return int.Parse(GetVersion());
            }
            catch
            {
                return 0;
            }
        }

        public string GetRelease()
        {
            return CurrentVersion;
        }

        public string GetVersion()
        {
            return CurrentVersion;
        }

        public override bool IsHigherThan(string lowest)
        {
            return true;
        }

        public override bool IsLowerThan(string highest)
        {
            return true;
        }

        #endregion
    }
}
