/*
 * Describes the Inventor 2024 release as an app definition whose strategy is built for registry
 * version 28.0, with value equality over eleven inherited properties. Both Equals overloads return
 * early on null or the same reference, otherwise comparing through EqualsInternal. GetHashCode
 * uses those same eleven properties, so equal definitions produce equal hashes.
 */
using System;
using App_Inventor.DApp.Inventor.Enums;
using Microsoft.Win32;
using Shared.DApp.Generic;
using Shared.Util;

namespace GARDENOR.Core.DApp.Inventor
{
    internal class GTInventor2024Definition : GTGenericInventorAppDefinition, IEquatable<GTInventor2024Definition>
    {
        private const string ReleaseString = "2024";
        /// <summary>
        /// Handed to the strategy, while ReleaseString goes to the base, so the release label
        /// (2024) and registry key version (28.0) differ.
        /// </summary>
        private const string RegistryVersion = "28.0";

        public GTInventor2024Definition() : base(new GTInventorStrategy(RegistryVersion), ReleaseString)
        {
        }

        /// <summary>
        /// Property-wise object.Equals makes two nulls equal and delegates Strategy comparison to
        /// its own Equals; keep this list matched with GetHashCode.
        /// </summary>
        private static bool EqualsInternal(GTInventor2024Definition left, GTInventor2024Definition right)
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

        public virtual bool Equals(GTInventor2024Definition other)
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
            // Demands the exact same runtime type, so subclass instances never compare equal
            // through this path.
            return GetType() == obj.GetType() && EqualsInternal(this, (GTInventor2024Definition)obj);
        }

        public override int GetHashCode()
        {
            // Wrapping arithmetic is intended; without unchecked a checked build could throw
            // OverflowException.
            unchecked
            {
                // Null properties contribute 0, for example a null CommonInvFolder starts hash at
                // 0 and the next line then yields just ComparableVersion.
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
