/*
 * Holds common state for application definitions: name, release, version, software type, auto
 * group, a sync-running flag and an error object. The sync-running flag is fixed at construction,
 * and the parameterless constructor uses IgnoreSnycFlags for it. Subclasses supply discovery of
 * installations and version comparison.
 */
using System.Collections.Generic;
using Shared;
using Shared.AppStatus;
using Shared.DApp;
using Shared.DApp.Generic;

namespace GARDENOR.Shared.DApp.Generic
{
    public abstract class GTAbstractDefinition : IGTAppDefinition
    {
        protected JalleMexGroup AutoGroup { get; set; }
        public string Name { get; set; }
        public string Release { get; set; }
        protected string SoftwareType { get; set; }
        protected string Version { get; set; }

        protected GTAbstractDefinition(GTAppStates syncRunningFlag)
        {
            _syncRunningFlag = syncRunningFlag;
        }

        protected GTAbstractDefinition() : this(GTAppStates.IgnoreSnycFlags)
        {

        }

        public virtual JalleMexGroup GetAutoGroup()
        {
            return AutoGroup;
        }

        public virtual string GetName()
        {
            return Name;
        }

        public virtual string GetRelease()
        {
            return Release;
        }
        /// <summary>
        /// The flag is readonly and comes only from the constructor, so GetSyncRunningFlag returns
        /// the same value for the object's whole lifetime.
        /// </summary>
        private  readonly GTAppStates _syncRunningFlag;

        public GTAppStates GetSyncRunningFlag()
        {
            return _syncRunningFlag;
        }
        public virtual string GetVersion()
        {
            return Version;
        }

        public bool HasErrors()
        {
            // Any non-zero severity counts here. The app-level HasErrors also excludes warnings,
            // so the two checks can disagree for a warning.
            return _errorObject != null && _errorObject.Severity != 0;
        }

        private GTErrorObject _errorObject;
        public abstract IEnumerable<IGTAppDefinition> FindAll();

        public abstract long GetComparableRelease();

        public abstract long GetComparableVersion();

        public string GetSoftwareType()
        {
            return SoftwareType;
        }

        public abstract bool IsHigherThan(string lowest);

        public abstract bool IsLowerThan(string highest);

        public void SetError(GTErrorObject error)
        {
            _errorObject = error;
        }
    }
}
