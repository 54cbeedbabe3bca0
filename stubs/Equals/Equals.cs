// Stand-in for the attributes of the Equals weaver (not served here). It weaves nothing: the
// definitions that hold the woven equality in their own code compare by value; those that carry
// only the attribute (GTCreo11Definition, GTCreo10PlusDefinition, GTInventor2021Definition)
// compare by reference.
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
