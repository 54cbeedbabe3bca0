using System;

namespace Shared.Enums.Attributes
{
    /// <summary>
    /// The releases an application may be installed in, separated by commas.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class GTValidReleasesAttribute : Attribute
    {
        public GTValidReleasesAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
