using System;

namespace Shared.Enums.Attributes
{
    /// <summary>
    /// The category of an application state; the voter registered for it decides on changes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class GTAppStatusVoterAttribute : Attribute
    {
        public GTAppStatusVoterAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
