using Shared.Enums.Attributes;

namespace App_Inventor.DApp.Inventor.Enums
{
    /// <summary>
    /// The kind of an Inventor library path of a project.
    /// </summary>
    public enum GTInvLibType
    {
        [GTDisplayName("Appearance")]
        Appearance,

        [GTDisplayName("Content Center")]
        ContentCenter,

        [GTDisplayName("Frequently Used Folder")]
        FrequentlyUsedFolder,

        [GTDisplayName("Library")]
        Library,

        [GTDisplayName("Physical")]
        Physical,

        [GTDisplayName("Workgroup")]
        Workgroup,

        [GTDisplayName("Workspace")]
        Workspace
    }
}
