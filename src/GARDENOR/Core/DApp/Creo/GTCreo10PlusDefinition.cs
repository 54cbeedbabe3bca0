/*
 * Describes the release with label "10" and ReleaseNumber 38. It hands a GTCreoPlusStrategy to the
 * base constructor and answers version bounds by comparing that strategy's comparable numbers.
 */
using Shared.DApp.Generic;
using Api.Enums;
using Api.Enums.ELROTRA;
using Equals;

namespace GARDENOR.Core.DApp.Creo
{
    [Equatable]
    internal class GTCreo10PlusDefinition : GTGenericCreoAppDefinition
    {
        private const int ReleaseNumber = 38;
        private const string ReleaseString = "10";

        public override string BorrowBat { get; } = "ptcborrow.bat";
        public override string LicVersion { get; } = "41.0";

        public GTCreo10PlusDefinition(GTCreoAppId appId) : base(new GTCreoPlusStrategy(), appId, ReleaseString, ReleaseNumber)
        {
        }

        /// <summary>
        /// Inclusive bound: a version equal to lowest also counts as higher, because both sides are
        /// converted to the same numeric scale before the test.
        /// </summary>
        public override bool IsHigherThan(string lowest)
        {
            return Strategy.GetComparableVersion() >= Strategy.ConvertToComparableVersion(lowest);
        }

        /// <summary>
        /// Also inclusive, so a version that passes both checks lies in the closed range from
        /// lowest to highest.
        /// </summary>
        public override bool IsLowerThan(string highest)
        {
            return Strategy.GetComparableVersion() <= Strategy.ConvertToComparableVersion(highest);
        }
    }
}
