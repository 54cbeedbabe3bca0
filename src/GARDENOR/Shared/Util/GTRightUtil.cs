using GARDENOR.Shared.DApp.Generic;
using Shared.Util;
using System;
using System.Linq;
using Shared.DB.Model;
using System.Text.RegularExpressions;
using GARDENOR.Shared.DB;

namespace GARDENOR.Shared.Util
{
    public static class GTRightUtil
    {
        /// <summary>
        /// Checks if the users group (from windows domain) has rights of the project
        /// </summary>
        /// <param name="projectId"></param>
        /// <returns>True on success</returns>
        public static bool AuthGroupHasProjectRights(long projectId, JalleMexType prjType)
        {
            return GTGlobals.AuthProviderHandler.AuthGroupHasProjectRights(projectId, prjType);
        }

        /// <summary>
        /// Checks if the unit is visible for one of the users computer windows groups.
        /// </summary>
        /// <param name="unitId"></param>
        /// <returns>True on success</returns>
        public static bool AuthGroupHasUnitRights(long unitId)
        {
            return GTGlobals.AuthProviderHandler.AuthGroupHasUnitRights(unitId);
        }

        /// <summary>
        /// Checks if JobCreator, Designer or one of the mitReport progress/simulation Tools for the Project can be started with the Computer or Environment.MachineName
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="computername">empty for current computer</param>
        /// <returns></returns>
        public static bool ComputerHasProjectRights(long projectId, JalleMexType prjType, string computername = null)
        {
            // An exact, case-insensitive name match is tried first. A null computername means the
            // local machine name.
            if (GTDataBase.GetInstance().GetComputerForProject(projectId, prjType).Contains(computername ?? Environment.MachineName, StringComparer.OrdinalIgnoreCase))
                return true;
            try
            {
                // Each entry is also tried as a pattern anchored with ^ and $, so it must match
                // the whole name. For example, "PC-.*" matches "PC-042" but not "XPC-042". The
                // pattern match is case-sensitive, unlike the exact compare. If an entry is not a
                // valid pattern, the call throws and the result is false, unless an earlier entry
                // already matched.
                return GTDataBase.GetInstance().GetComputerForProject(projectId, prjType).Any(x => String.Equals(x, computername ?? Environment.MachineName, StringComparison.OrdinalIgnoreCase) || (new Regex("^" + x + "$")).Matches(computername ?? Environment.MachineName).Count > 0);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Same rule for units, in a single pass: each entry is compared exactly, then as an
        /// anchored pattern. Any failure returns false.
        /// </summary>
        public static bool ComputerHasUnitRights(long unitId, string computername = null)
        {
            try
            {
                return GTDataBase.GetInstance().GetComputerForUnit(unitId).Any(x =>
                                                                                 String.Equals(
                                                                                 x.TxtComputerName,
                                                                                 computername ?? Environment.MachineName,
                                                                                 StringComparison.OrdinalIgnoreCase) ||
                                                                                 (new Regex("^" + x.TxtComputerName + "$")).Matches(
                                                                                 computername ?? Environment.MachineName).Count > 0);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Answered entirely by the database check for the project and project type.
        /// </summary>
        public static bool EveryoneHasProjectRights(long projectId, JalleMexType prjType)
        {
            return GTDataBase.GetInstance().CheckEveryoneForProject(projectId, prjType);
        }

        /// <summary>
        /// Checks if JobCreator, Designer or one of the mitReport progress/simulation Tools for the Project can be started with the Computer or Environment.UserName
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="username"></param>
        /// <returns></returns>
        public static bool UserHasProjectRights(long projectId, JalleMexType prjType, string username = null)
        {
            // Same rule as for computers. A null username means the name from
            // GTAppUtil.GetUserName.
            if (GTDataBase.GetInstance().GetUsersForProject(projectId, prjType).Contains(username ?? GTAppUtil.GetUserName(), StringComparer.OrdinalIgnoreCase))
                return true;
            try
            {
                return GTDataBase.GetInstance().GetUsersForProject(projectId, prjType).Any(x => String.Equals(x, username ?? GTAppUtil.GetUserName(), StringComparison.OrdinalIgnoreCase) || (new Regex("^" + x + "$")).Matches(username ?? GTAppUtil.GetUserName()).Count > 0);
            }
            catch
            {
                return false;
            }
        }

        public static bool UserHasUnitRights(long unitId, string username = null)
        {
            try
            {
                // Besides exact and anchored-pattern matches, an entry whose IntUserId is -1
                // grants the unit to any user name. Entries are checked in order, so an invalid
                // pattern before a match makes the result false.
                return GTDataBase.GetInstance().GetUsersForUnit(unitId).Any(x =>
                                                                                 String.Equals(
                                                                                 x.TxtUserName,
                                                                                 username ?? GTAppUtil.GetUserName(),
                                                                                 StringComparison.OrdinalIgnoreCase)
                                                                                 || x.IntUserId == -1 ||
                                                                                 (new Regex("^" + x.TxtUserName + "$")).Matches(
                                                                                 username ?? GTAppUtil.GetUserName()).Count > 0);
            }
            catch
            {
                return false;
            }
        }
    }
}
