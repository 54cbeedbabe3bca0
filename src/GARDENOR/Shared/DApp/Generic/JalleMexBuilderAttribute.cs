using System;

namespace GARDENOR.Shared.DApp.Generic
{
    /// <summary>
    /// Marks a project builder that JalleMexBuilder creates and runs (GTClassUtil.GetInstancesForProjectBuilder).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class JalleMexBuilderAttribute : Attribute
    {
    }
}
