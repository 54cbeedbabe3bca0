/*
 * Describes release 20 of the drafting app. It sets the release string "20.0" and the comparable
 * version 20. Equality and hashing use the same eleven members, so equal instances produce equal
 * hash codes.
 */
namespace GARDENOR.Core.DApp.CedDrafting;

using System;


using GARDENOR.Shared.DApp.CedDrafting;
using Shared.DApp.Generic;
using Shared.Util;

internal class GTDrafting20Definition : GTAbstractDraftingAppDefinition, IEquatable<GTDrafting20Definition>
{
    private const Int32 ReleaseNumber = 20;
    private const String ReleaseString = "20.0";

    //----------------------------------------------------------------------------------------------------
    public GTDrafting20Definition()
        : base(ReleaseString)
    {
        // ComparableVersion is set as the number 20, separately from the "20.0" string given to
        // the base.
        ComparableVersion = ReleaseNumber;
    }

    //----------------------------------------------------------------------------------------------------
    public virtual bool Equals(GTDrafting20Definition other)
    {
        if (ReferenceEquals(null, other))
        {
            return false;
        }

        // The reference check is a shortcut; otherwise every member must match.
        return ReferenceEquals(this, other) || EqualsInternal(this, other);
    }

    //----------------------------------------------------------------------------------------------------
    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj))
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        // An exact runtime type match is required, so an instance of a subclass never equals an
        // instance of this class here.
        return GetType() == obj.GetType() && EqualsInternal(this, (GTDrafting20Definition)obj);
    }

    //----------------------------------------------------------------------------------------------------
    public override int GetHashCode()
    {
        // unchecked lets the multiply-and-xor steps wrap on overflow instead of throwing.
        unchecked
        {
            // Null members count as 0. Each step multiplies the running hash by 397 and xors in
            // the next member: with hash h and member hash m, the step gives h*397 ^ m.
            var hash = Path == null ? 0 : Path.GetHashCode();
            hash = hash * 397 ^ ComparableVersion.GetHashCode();
            hash = hash * 397 ^ (Exe == null ? 0 : Exe.GetHashCode());
            hash = hash * 397 ^ (SoftwareVersion == null ? 0 : SoftwareVersion.GetHashCode());
            hash = hash * 397 ^ Strategy.GetHashCode();
            hash = hash * 397 ^ (Title == null ? 0 : Title.GetHashCode());
            hash = hash * 397 ^ (AutoGroup == null ? 0 : AutoGroup.GetHashCode());
            hash = hash * 397 ^ (Name == null ? 0 : Name.GetHashCode());
            hash = hash * 397 ^ (Release == null ? 0 : Release.GetHashCode());
            hash = hash * 397 ^ (SoftwareType == null ? 0 : SoftwareType.GetHashCode());
            hash = hash * 397 ^ (Version == null ? 0 : Version.GetHashCode());
            return hash;
        }
    }

    //----------------------------------------------------------------------------------------------------
    private static bool EqualsInternal(GTDrafting20Definition left, GTDrafting20Definition right)
    {
        // The static object.Equals treats two nulls as equal and one null as unequal, so null
        // members compare without throwing.
        return Equals(left.Path, right.Path)
               && left.ComparableVersion == right.ComparableVersion
               && Equals(left.Exe, right.Exe)
               && Equals(left.SoftwareVersion, right.SoftwareVersion)
               && Equals(left.Strategy, right.Strategy)
               && Equals(left.Title, right.Title)
               && Equals(left.AutoGroup, right.AutoGroup)
               && Equals(left.Name, right.Name)
               && Equals(left.Release, right.Release)
               && Equals(left.SoftwareType, right.SoftwareType)
               && Equals(left.Version, right.Version);
    }
}
