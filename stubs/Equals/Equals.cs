// Stand-in for the attributes of the Equals weaver (not served here). It weaves nothing: the
// classes that carry them compare by value where the program needs it, in their own code.
using System;

namespace Equals
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class EquatableAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class EqualsAttribute : Attribute
    {
        public bool DoNotAddEqualityOperators { get; set; }
    }
}
