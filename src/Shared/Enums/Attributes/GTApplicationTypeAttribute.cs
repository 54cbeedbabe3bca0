using System;

namespace Shared.Enums.Attributes
{
    /// <summary>
    /// The product or application type a CAD program is started with.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class GTApplicationTypeAttribute : Attribute
    {
        public GTApplicationTypeAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
