/*
 * Describes the Inventor 2023 release as an app definition whose strategy is built for registry
 * version 27.0, with value equality over eleven inherited properties. Both Equals overloads check
 * null and same-reference first, then defer to EqualsInternal. GetHashCode combines the same
 * eleven properties, keeping hashes consistent with equality.
 */
using System;
using App_Inventor.DApp.Inventor.Enums;
using Microsoft.Win32;
using Shared.DApp.Generic;
using Shared.Util;

namespace GARDENOR.Core.DApp.Inventor
{
    class GTInventor2023Definition : GTGenericInventorAppDefinition, IEquatable<GTInventor2023Definition>
    {
        private const string ReleaseString = "2023";
        /// <summary>
        /// Given to the strategy, while ReleaseString goes to the base, so the release label (2023)
        /// and registry key version (27.0) are kept apart.
        /// </summary>
        private const string RegistryVersion = "27.0";

        public GTInventor2023Definition() : base(new GTInventorStrategy(RegistryVersion), ReleaseString)
        {
        }

        /// <summary>
        /// object.Equals treats two nulls as equal and compares Strategy through its own Equals;
        /// the property list must stay in step with GetHashCode.
        /// </summary>
        private static bool EqualsInternal(GTInventor2023Definition left, GTInventor2023Definition right)
        {
            return object.Equals(left.CommonInvFolder, right.CommonInvFolder)
                   && left.ComparableVersion == right.ComparableVersion
                   && object.Equals(left.DisplayName, right.DisplayName)
                   && object.Equals(left.Exe, right.Exe)
                   && object.Equals(left.InventorFolder, right.InventorFolder)
                   && object.Equals(left.Strategy, right.Strategy)
                   && object.Equals(left.AutoGroup, right.AutoGroup)
                   && object.Equals(left.Name, right.Name)
                   && object.Equals(left.Release, right.Release)
                   && object.Equals(left.SoftwareType, right.SoftwareType)
                   && object.Equals(left.Version, right.Version);
        }

        public virtual bool Equals(GTInventor2023Definition other)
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
            // The GetType comparison means instances of a derived class never match through this
            // overload, even with equal properties.
            return GetType() == obj.GetType() && EqualsInternal(this, (GTInventor2023Definition)obj);
        }

        public override int GetHashCode()
        {
            // Overflow from repeated multiplication wraps silently here rather than raising an
            // exception.
            unchecked
            {
                int hash = CommonInvFolder?.GetHashCode() ?? 0;
                // Multiplication binds tighter than XOR, so each step is (hash * 397) ^ value;
                // ComparableVersion is mixed in directly without GetHashCode.
                hash = hash * 397 ^ ComparableVersion;
                hash = hash * 397 ^ (DisplayName?.GetHashCode() ?? 0);
                hash = hash * 397 ^ (Exe?.GetHashCode() ?? 0);
                hash = hash * 397 ^ (InventorFolder?.GetHashCode() ?? 0);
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
