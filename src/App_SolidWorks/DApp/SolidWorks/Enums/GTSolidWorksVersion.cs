using Shared.Enums.Attributes;

namespace App_SolidWorks.DApp.SolidWorks.Enums
{
    /// <summary>
    /// How the SolidWorks installation of a project is chosen: globally, by its path, by the user,
    /// or as one release, whose display name is that release's name in the registry.
    /// </summary>
    public enum GTSolidWorksVersion
    {
        [GTDisplayName("Global")]
        Global,

        [GTDisplayName("Path")]
        Path,

        [GTDisplayName("UserSelectable")]
        UserSelectable,

        [GTDisplayName("SOLIDWORKS 2021")]
        SolidWorks2021,

        [GTDisplayName("SOLIDWORKS 2022")]
        SolidWorks2022,

        [GTDisplayName("SOLIDWORKS 2023")]
        SolidWorks2023,

        [GTDisplayName("SOLIDWORKS 2024")]
        SolidWorks2024
    }
}
