using Shared.DApp.Generic;

namespace GARDENOR.Shared.DApp.Generic
{
    /// <summary>
    /// The creator of the groups of auto projects: they are made from the installations found,
    /// so none is created or copied by hand.
    /// </summary>
    public class GTGenericProjectCreator : IJalleMexCreator
    {
        public IGTGenericProject Copy(object tpl) => null;

        public void CreateNew(JalleMexGroup group)
        {
        }
    }
}
