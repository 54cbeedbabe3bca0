using System;

namespace Shared.Enums.Attributes
{
    /// <summary>
    /// The ISO 639-2 code(s) of a language, several separated by a slash.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class GTIsoThreeLetterCodeAttribute : Attribute
    {
        public GTIsoThreeLetterCodeAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
