/*
 * Describes the release with label "11" and ReleaseNumber 39, built on a GTCreoTenStrategy.
 * Registry reading, psf writing and release naming come from that strategy chain.
 */
using Shared.DApp.Generic;
using Shared.Enums;
using Api.Enums.ELROTRA;
using Equals;

namespace GARDENOR.Core.DApp.Creo
{
    [Equatable]
    internal class GTCreo11Definition : GTGenericCreoAppDefinition
    {
        private const int ReleaseNumber = 39;
        private const string ReleaseString = "11";

        public override string BorrowBat { get; } = "ptcborrow.bat";

        public override string LicVersion { get; } = "42.0";

        public GTCreo11Definition(GTCreoAppId appId) : base(new GTCreoTenStrategy(), appId, ReleaseString, ReleaseNumber)
        {
        }

        /// <summary>
        /// Inclusive: an equal comparable version satisfies lowest.
        /// </summary>
        public override bool IsHigherThan(string lowest)
        {
            return Strategy.GetComparableVersion() >= Strategy.ConvertToComparableVersion(lowest);
        }

        /// <summary>
        /// Both bounds go through the same strategy's ConvertToComparableVersion, so they share its
        /// scale and its handling of malformed strings.
        /// </summary>
        public override bool IsLowerThan(string highest)
        {
            return Strategy.GetComparableVersion() <= Strategy.ConvertToComparableVersion(highest);
        }
    }
}
