using System;
using Shared.DB.DTO;

namespace Shared.DApp.Generic
{
    /// <summary>
    /// A group the projects (or the groups of the admin screens) are shown in: its name, its
    /// position in the list and the creator of new projects in it. Groups of the same name and
    /// type are equal, whichever definition made them.
    /// </summary>
    public class JalleMexGroup : IEquatable<JalleMexGroup>
    {
        public JalleMexGroup(string name, int pos, bool isActive, IJalleMexCreator creator, GTGroupType groupType = GTGroupType.Project)
        {
            Name = name;
            Pos = pos;
            IsActive = isActive;
            Creator = creator;
            GroupType = groupType;
        }

        public string Name { get; }

        public int Pos { get; }

        public bool IsActive { get; }

        public IJalleMexCreator Creator { get; }

        public GTGroupType GroupType { get; }

        public bool Equals(JalleMexGroup other)
        {
            return other != null && string.Equals(Name, other.Name, StringComparison.Ordinal) && GroupType == other.GroupType;
        }

        public override bool Equals(object obj) => Equals(obj as JalleMexGroup);

        public override int GetHashCode() => ((Name?.GetHashCode() ?? 0) * 397) ^ (int)GroupType;
    }
}
