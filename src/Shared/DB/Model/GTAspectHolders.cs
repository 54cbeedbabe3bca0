using Database.Model.Templates.System;

namespace PostSharp.ImplementationDetails.ViewModelAspects
{
    /// <summary>
    /// The shared aspect of GTTblAcadSystemEnv, from which each instance creates its own.
    /// </summary>
    internal static class AcadSystemEnvsAspectHolder
    {
        public static readonly GTAcadSystemEnvsAspect AcadSystemEnvsAspect = new GTAcadSystemEnvsAspect();
    }

    /// <summary>
    /// The shared aspect of GTTblFreeStyleSystemEnvs, from which each instance creates its own.
    /// </summary>
    internal static class FreestyleSystemEnvsAspectHolder
    {
        public static readonly GTFreestyleSystemEnvsAspect FreestyleSystemEnvsAspect = new GTFreestyleSystemEnvsAspect();
    }
}
