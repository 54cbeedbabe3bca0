using Shared.Enums.Attributes;

namespace App_CED.DApp.CoCreate.Enum
{
    /// <summary>
    /// The PDM connection of CoCreate Modeling: none, Workgroup Manager, Model Manager or both.
    /// </summary>
    public enum GTCedPdm
    {
        [GTDisplayName("")]
        Inherit,

        [GTDisplayName("Global_No")]
        No,

        [GTDisplayName("WGM")]
        WGM,

        [GTDisplayName("MM")]
        MM,

        [GTDisplayName("Both")]
        Both
    }
}
