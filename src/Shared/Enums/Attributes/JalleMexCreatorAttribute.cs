using System;

namespace Shared.Enums.Attributes
{
    /// <summary>
    /// The class that creates the projects of an application.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class JalleMexCreatorAttribute : Attribute
    {
        public JalleMexCreatorAttribute(Type value)
        {
            Value = value;
        }

        public Type Value { get; }
    }
}
