using System;

namespace Shared.Enums.Attributes
{
    /// <summary>
    /// The product number of a program in its installation's registry key.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class GTProductIdAttribute : Attribute
    {
        public GTProductIdAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
