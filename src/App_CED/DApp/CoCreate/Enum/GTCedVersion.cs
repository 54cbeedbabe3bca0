using Shared.Enums.Attributes;

namespace App_CED.DApp.CoCreate.Enum
{
    /// <summary>
    /// The CoCreate installation a project uses.
    /// </summary>
    public enum GTCedVersion
    {
        [GTDisplayName("DM 20.4")]
        DM204,

        [GTDisplayName("Path")]
        Path
    }
}
