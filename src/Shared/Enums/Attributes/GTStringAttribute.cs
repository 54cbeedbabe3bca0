using System;

namespace Shared.Enums.Attributes
{
    /// <summary>
    /// The internal text of an enum member (a name, a file value or a resource path).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class GTStringAttribute : Attribute
    {
        public GTStringAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
