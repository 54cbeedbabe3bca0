/*
 * Defines a base strategy that finds installations of one application type and answers version and
 * path questions for a definition of type D. ReadRegistry hands a fresh list to the subclass's
 * CreateDefinition and returns whatever that method added. Subclasses read the abstract getters
 * from Definition, so SetDefinition must run before any getter is called.
 */
using System.Collections.Generic;
using Shared.DApp.Generic;
using GARDENOR.Shared.DApp.Generic;

namespace GARDENOR.Core.DApp.CedDrafting {
    public abstract class GTAbstractCoCreateStrategy<D> : IGTCoCreateStrategy where D : IGTCoCreateDefinition {
        public abstract long ConvertToComparableVersion(string version);

        public abstract long GetComparableVersion();

        public abstract string GetExecFile();

        public abstract string GetExecutionDir();

        public abstract string GetInstallDir();

        public abstract string GetRelease();

        public abstract string GetVersion();

        protected abstract void CreateDefinition(List<IGTAppDefinition> list);

        protected D Definition { get; set; }

        public string RegVersion { get; }

        protected GTAbstractCoCreateStrategy(string regVersion) {
            RegVersion = regVersion;
        }

        public IEnumerable<IGTAppDefinition> ReadRegistry() {
            var list = new List<IGTAppDefinition>();
            CreateDefinition(list);
            return list;
        }

        public void SetDefinition(IGTCoCreateDefinition d) {
            // The cast throws InvalidCastException when the passed definition is not a D, so each
            // strategy accepts only its own definition family.
            Definition = (D)d;
        }
    }
}
