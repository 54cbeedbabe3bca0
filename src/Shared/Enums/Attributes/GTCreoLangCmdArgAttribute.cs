using System;

namespace Shared.Enums.Attributes
{
    /// <summary>
    /// The language switch that Creo takes on its command line.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class GTCreoLangCmdArgAttribute : Attribute
    {
        public GTCreoLangCmdArgAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
