using System;

namespace GARDENOR.Shared.ViewModel
{
    /// <summary>
    /// Marks a view-model method as the one run by the named command; the method gets the
    /// command parameter, e.g. [GTExecuteOnCommand("Parameter")] on the method that opens the
    /// picker for the field named by the parameter.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class GTExecuteOnCommandAttribute : Attribute
    {
        public GTExecuteOnCommandAttribute(string commandName)
        {
            CommandName = commandName;
        }

        public string CommandName { get; }
    }
}
