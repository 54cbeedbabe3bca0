/*
 * Describes SolidWorks release 2024, handing a new GTSolidWorksStrategy and the release string to
 * the generic SolidWorks definition. It also reports the same string as its licence version. Value
 * equality covers eleven members: both Equals overloads end in EqualsInternal, and GetHashCode
 * mixes the same members in the same order.
 */
using System;

namespace GARDENOR.Core.DApp.SolidWorks
{
    /// <summary>
    /// One installed SolidWorks 2024, registered as "SOLIDWORKS 2024".
    /// </summary>
    internal class GTSolidWorks2024Definition : GTGenericSolidWorksAppDefinition, IEquatable<GTSolidWorks2024Definition>
    {
        /// <summary>
        /// This one constant supplies both the release passed to the base constructor and
        /// LicVersion.
        /// </summary>
        private const string ReleaseString = "2024";

        public GTSolidWorks2024Definition() : base(new GTSolidWorksStrategy(), ReleaseString)
        {
        }

        /// <summary>
        /// The licence version is the release year, the form the licence analysis reads from lmutil
        /// (GTSwLicUserAnalyzer: "v2023" gives "2023").
        /// </summary>
        public override string LicVersion => ReleaseString;

        /// <summary>
        /// Callers have already excluded null on both sides. object.Equals counts two null members
        /// as equal, and Strategy compares through GTSolidWorksStrategy's own Equals.
        /// </summary>
        private static bool EqualsInternal(GTSolidWorks2024Definition left, GTSolidWorks2024Definition right)
        {
            // Keep this member list in step with GetHashCode.
            return left.ComparableVersion == right.ComparableVersion
                   && object.Equals(left.DisplayName, right.DisplayName)
                   && object.Equals(left.Exe, right.Exe)
                   && object.Equals(left.LicVersion, right.LicVersion)
                   && object.Equals(left.SolidWorksFolder, right.SolidWorksFolder)
                   && object.Equals(left.Strategy, right.Strategy)
                   && object.Equals(left.AutoGroup, right.AutoGroup)
                   && object.Equals(left.Name, right.Name)
                   && object.Equals(left.Release, right.Release)
                   && object.Equals(left.SoftwareType, right.SoftwareType)
                   && object.Equals(left.Version, right.Version);
        }

        /// <summary>
        /// Unlike Equals(object), this overload does not check the runtime type, so a subclass
        /// instance passed as other is judged by these members alone.
        /// </summary>
        public virtual bool Equals(GTSolidWorks2024Definition other)
        {
            if (ReferenceEquals(other, null))
                return false;
            return ReferenceEquals(this, other) || EqualsInternal(this, other);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // The exact type check makes a subclass instance unequal even when every member
            // matches, and it guards the cast.
            return GetType() == obj.GetType() && EqualsInternal(this, (GTSolidWorks2024Definition)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // ComparableVersion seeds the hash. Each step multiplies by 397 and XORs in the
                // next member's hash, using 0 for null. unchecked lets the multiplication wrap
                // instead of throwing, even when the build checks arithmetic.
                int hash = ComparableVersion;
                hash = hash * 397 ^ (DisplayName?.GetHashCode() ?? 0);
                hash = hash * 397 ^ (Exe?.GetHashCode() ?? 0);
                hash = hash * 397 ^ (LicVersion?.GetHashCode() ?? 0);
                hash = hash * 397 ^ (SolidWorksFolder?.GetHashCode() ?? 0);
                hash = hash * 397 ^ (Strategy?.GetHashCode() ?? 0);
                hash = hash * 397 ^ (AutoGroup?.GetHashCode() ?? 0);
                hash = hash * 397 ^ (Name?.GetHashCode() ?? 0);
                hash = hash * 397 ^ (Release?.GetHashCode() ?? 0);
                hash = hash * 397 ^ (SoftwareType?.GetHashCode() ?? 0);
                hash = hash * 397 ^ (Version?.GetHashCode() ?? 0);
                return hash;
            }
        }
    }
}
