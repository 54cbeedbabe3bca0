using Shared.DApp;
using Shared.DApp.Generic;

namespace GARDENOR.Shared.DApp.Generic
{
    /// <summary>
    /// Creates new projects of a CAD program in the configurator, and copies of one, through the
    /// builder of its projects.
    /// </summary>
    public abstract class GTAbstractProjectCreator<B, D> : IJalleMexCreator
        where B : IJalleMexBuilder<D> where D : class, IJalleMexConfiguration
    {
        protected GTAbstractProjectCreator(B builder)
        {
            Builder = builder;
        }

        protected B Builder { get; }

        public abstract IGTGenericProject Copy(object tpl);

        public abstract void CreateNew(JalleMexGroup group);
    }
}
