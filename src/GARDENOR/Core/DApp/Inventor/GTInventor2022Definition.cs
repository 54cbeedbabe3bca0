/*
 * Describes the Inventor 2022 release as an app definition whose strategy is built for registry
 * version 26.0, with value equality over eleven inherited properties. Both Equals overloads use
 * null and same-reference shortcuts before calling EqualsInternal. GetHashCode folds the same
 * eleven properties, so equal definitions hash alike.
 */
using System;
using App_Inventor.DApp.Inventor.Enums;
using Microsoft.Win32;
using Shared.DApp.Generic;
using Shared.Util;

namespace GARDENOR.Core.DApp.Inventor
{
    class GTInventor2022Definition : GTGenericInventorAppDefinition, IEquatable<GTInventor2022Definition>
    {
        private const string ReleaseString = "2022";
        /// <summary>
        /// Passed to the strategy, while ReleaseString goes to the base, so the release label
        /// (2022) and registry key version (26.0) stay separate.
        /// </summary>
        private const string RegistryVersion = "26.0";

        public GTInventor2022Definition() : base(new GTInventorStrategy(RegistryVersion), ReleaseString)
        {
        }

        /// <summary>
        /// Uses object.Equals per property, so two nulls count as equal and Strategy is judged by
        /// its own Equals; add any new property here and in GetHashCode together.
        /// </summary>
        private static bool EqualsInternal(GTInventor2022Definition left, GTInventor2022Definition right)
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

        public virtual bool Equals(GTInventor2022Definition other)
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
            // Requires the exact runtime type, so a subclass instance never equals one of this
            // class through this overload.
            return GetType() == obj.GetType() && EqualsInternal(this, (GTInventor2022Definition)obj);
        }

        public override int GetHashCode()
        {
            // Lets the multiplications wrap on overflow instead of throwing.
            unchecked
            {
                // A null property contributes 0; with a null CommonInvFolder the next step leaves
                // hash equal to ComparableVersion, since 0 * 397 is 0.
                int hash = CommonInvFolder?.GetHashCode() ?? 0;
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
