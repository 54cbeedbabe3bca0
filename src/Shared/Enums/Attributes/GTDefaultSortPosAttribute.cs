using System;

namespace Shared.Enums.Attributes
{
    /// <summary>
    /// The position of an enum member when nothing else sorts it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class GTDefaultSortPosAttribute : Attribute
    {
        public GTDefaultSortPosAttribute(int value)
        {
            Value = value;
        }

        public int Value { get; }
    }
}
