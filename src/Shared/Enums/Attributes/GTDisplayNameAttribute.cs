using System;

namespace Shared.Enums.Attributes
{
    /// <summary>
    /// The text, or the translation key, that the UI shows for an enum member.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class GTDisplayNameAttribute : Attribute
    {
        public GTDisplayNameAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
