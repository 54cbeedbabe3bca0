using System;

namespace Shared.Enums.Attributes
{
    /// <summary>
    /// The application definition class of a release.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class GTDefinitionAttribute : Attribute
    {
        public GTDefinitionAttribute(Type value)
        {
            Value = value;
        }

        public Type Value { get; }
    }
}
