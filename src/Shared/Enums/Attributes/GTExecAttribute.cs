using System;

namespace Shared.Enums.Attributes
{
    /// <summary>
    /// The executable file of an application.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class GTExecAttribute : Attribute
    {
        public GTExecAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
