using System;

namespace Shared.Enums.Attributes
{
    /// <summary>
    /// The project class of a kind of project.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class JalleMexTypeAttribute : Attribute
    {
        public JalleMexTypeAttribute(Type value)
        {
            Value = value;
        }

        public Type Value { get; }
    }
}
