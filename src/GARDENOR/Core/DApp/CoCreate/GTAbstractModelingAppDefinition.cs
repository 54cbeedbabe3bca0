/*
 * Base definition for the modeling application. Its constructor creates a GTModelingStrategy for
 * the given release, and the generic base binds that strategy to this instance. It then sets the
 * display name, the project group and the executable name "SD.exe". The public properties are
 * filled from the registry or from a folder.
 */
using GARDENOR.Shared.DApp.Generic;
using Shared;
using Shared.AppStatus;
using Shared.DApp;
using Shared.DApp.Generic;
using Shared.DB.DTO;

namespace GARDENOR.Core.DApp.CoCreate
{
    public abstract class GTAbstractModelingAppDefinition : GTGenericCoCreateAppDefinition<GTModelingStrategy>,
        IGTModelingDefinition
    {
        private const string ExeName = "SD.exe";

        public string ConfigLang { get; set; }

        public string Demomode { get; set; }

        public string Description { get; set; }

        public string InstallType { get; set; }

        public string LicServer { get; set; }

        public string PathName { get; set; }

        protected GTAbstractModelingAppDefinition(string release)
            : base(new GTModelingStrategy(release), GTAppStates.ModelingSyncRunning)
        {
            Release = release;
            AutoGroup = new JalleMexGroup("Creo Elements/Direct Modeling", 350, true, new GTModelingProjectCreator(),
                GTGroupType.Project);
            Name = "Creo Elements/Direct Modeling";
            SoftwareType = "";
            Exe = ExeName;
        }

        /// <summary>
        /// Sets SoftwareVersion and PathName from the installation folder through the strategy.
        /// </summary>
        public void InitByPath(string path)
        {
            Strategy.SetByPath(path);
        }
    }
}
