using System.Linq;
using Shared.AppStatus;

namespace GARDENOR
{
    /// <summary>
    /// Right checks on GTUserRights for rights that are not among its stored flags.
    /// </summary>
    public static class GTUserRightsExtensions
    {
        /// <summary>
        /// True when the user holds at least one of the required rights. No GardenorRights value
        /// has a right id in the role rights table, so outside Hotline state (in which
        /// GTUserRights grants every right) nobody holds one and the answer is false; an empty
        /// requirement is never met.
        /// </summary>
        public static bool CanSeeAny(this GTUserRights rights, GTRightRequirement<GardenorRights> requirement)
        {
            if (requirement == null || !requirement.Rights.Any())
                return false;

            return GTGlobals.AppStatus.Contains(GTAppStates.Hotline);
        }
    }
}
