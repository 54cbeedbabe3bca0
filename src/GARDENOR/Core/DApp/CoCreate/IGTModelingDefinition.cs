/*
 * Adds Modeling settings such as ConfigLang, Demomode, InstallType and LicServer; every member is
 * a settable string, Demomode included.
 */
namespace GARDENOR.Core.DApp.CoCreate
{
    public interface IGTModelingDefinition : IGTCoCreateDefinition
    {
        string ConfigLang { get; set; }

        string Demomode { get; set; }

        string Description { get; set; }

        string InstallType { get; set; }

        string LicServer { get; set; }

        string PathName { get; set; }

        string SoftwareVersion { get; set; }

        string Title { get; set; }
    }
}
