using System;
using System.Collections.Generic;

namespace GARDENOR
{
    /// <summary>
    /// A set of rights to test a user against, built as
    /// GTRightRequirement&lt;GardenorRights&gt;.Builder.Add(GardenorRights.UsersRoot, ...).
    /// </summary>
    public sealed class GTRightRequirement<T> where T : struct, Enum
    {
        private readonly List<T> _rights = new List<T>();

        private GTRightRequirement()
        {
        }

        /// <summary>
        /// A new, empty requirement.
        /// </summary>
        public static GTRightRequirement<T> Builder => new GTRightRequirement<T>();

        /// <summary>
        /// The rights added so far, in the order they were added.
        /// </summary>
        public IReadOnlyList<T> Rights => _rights;

        /// <summary>
        /// Adds rights to the requirement and returns it, so calls can be chained.
        /// </summary>
        public GTRightRequirement<T> Add(params T[] rights)
        {
            _rights.AddRange(rights);
            return this;
        }
    }
}
