using Shared.Enums.Attributes;

namespace App_SolidWorks.DApp.SolidWorks.Enums
{
    /// <summary>
    /// How the SolidWorks installation of a project is chosen.
    /// </summary>
    public enum GTSolidWorksVersion
    {
        [GTDisplayName("Global")]
        Global,

        [GTDisplayName("Path")]
        Path,

        [GTDisplayName("UserSelectable")]
        UserSelectable
    }
}
