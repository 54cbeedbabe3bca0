/*
 * Describes one release of a modeling application as a value-like definition, where two instances
 * count as the same when every property matches. The constructor passes the release text to the
 * base class and then stores the numeric release in ComparableVersion. Both Equals overloads end
 * in one static comparison. GetHashCode folds the same properties in the same order, so matching
 * definitions act as one key in hash-based collections.
 */
using System;


namespace GARDENOR.Core.DApp.CoCreate
{
    internal class GTModeling18Definition : GTAbstractModelingAppDefinition, IEquatable<GTModeling18Definition>
    {
        private const int ReleaseNumber = 18;
        private const string ReleaseString = "18.0";

        public GTModeling18Definition() : base(ReleaseString)
        {
            // This runs after the base constructor, so any value the base gave ComparableVersion
            // is replaced by 18.
            ComparableVersion = ReleaseNumber;
        }

        /// <summary>
        /// Both callers rule out null arguments first. The &amp;&amp; chain stops at the first
        /// differing property, and object.Equals treats two null properties as equal.
        /// </summary>
        private static bool EqualsInternal(GTModeling18Definition left, GTModeling18Definition right)
        {
            return object.Equals(left.ConfigLang, right.ConfigLang)
                && object.Equals(left.Demomode, right.Demomode)
                && object.Equals(left.Description, right.Description)
                && object.Equals(left.InstallType, right.InstallType)
                && object.Equals(left.LicServer, right.LicServer)
                && object.Equals(left.PathName, right.PathName)
                && left.ComparableVersion == right.ComparableVersion
                && object.Equals(left.Exe, right.Exe)
                && object.Equals(left.SoftwareVersion, right.SoftwareVersion)
                && object.Equals(left.Strategy, right.Strategy)
                && object.Equals(left.Title, right.Title)
                && object.Equals(left.AutoGroup, right.AutoGroup)
                && object.Equals(left.Name, right.Name)
                && object.Equals(left.Release, right.Release)
                && object.Equals(left.SoftwareType, right.SoftwareType)
                && object.Equals(left.Version, right.Version);
        }

        /// <summary>
        /// Unlike Equals(object), this does not compare runtime types, so a derived instance is
        /// judged only on these properties.
        /// </summary>
        public virtual bool Equals(GTModeling18Definition other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return EqualsInternal(this, other);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requiring the exact runtime type keeps equality symmetric with derived types. The
            // cast cannot fail once the types are known to match.
            return GetType() == obj.GetType() && EqualsInternal(this, (GTModeling18Definition)obj);
        }

        public override int GetHashCode()
        {
            // unchecked lets hash * 397 wrap on overflow instead of throwing. Because * binds
            // tighter than ^, each step is (hash * 397) ^ next; for example, a ConfigLang hash of
            // 1 followed by a null Demomode gives 397.
            unchecked
            {
                var hash = ConfigLang == null ? 0 : ConfigLang.GetHashCode();
                hash = hash * 397 ^ (Demomode == null ? 0 : Demomode.GetHashCode());
                hash = hash * 397 ^ (Description == null ? 0 : Description.GetHashCode());
                hash = hash * 397 ^ (InstallType == null ? 0 : InstallType.GetHashCode());
                hash = hash * 397 ^ (LicServer == null ? 0 : LicServer.GetHashCode());
                hash = hash * 397 ^ (PathName == null ? 0 : PathName.GetHashCode());
                // ComparableVersion and Strategy are hashed with no null branch. The properties
                // hashed here must stay the same set EqualsInternal compares, so that equal
                // definitions hash alike.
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
    }
}
