using Shared.Enums.Attributes;

namespace Api.Enums.ELROTRA
{
    /// <summary>
    /// How Creo searches Windchill (the toolbox search mode). Inherit (0) is unset.
    /// </summary>
    public enum GTTbxSearchMode
    {
        [GTDisplayName("")]
        Inherit = 0,

        [GTDisplayName("Global_Yes")]
        Yes = 1,

        [GTDisplayName("Global_No")]
        No = 2,

        [GTDisplayName("NoNoregister")]
        NoNoregister = 3
    }

    /// <summary>
    /// Whether projects are shown. The numbers are the codes stored for it; Inherit (-1) is unset.
    /// </summary>
    public enum GTDisplayProjects
    {
        [GTDisplayName("")]
        Inherit = -1,

        [GTDisplayName("Global_No")]
        No = 0,

        [GTDisplayName("Global_Yes")]
        Yes = 1,

        [GTDisplayName("Deactivated")]
        Deactivated = 2
    }

    /// <summary>
    /// Where Creo's *_customization.ui file is taken from. Inherit (0) is unset.
    /// </summary>
    public enum GTUiFileLocation
    {
        [GTDisplayName("")]
        Inherit = 0,

        [GTDisplayName("AppData")]
        AppData = 1,

        [GTDisplayName("Start")]
        Start = 2
    }

    /// <summary>
    /// Whether the PSF keys are synchronised. Its numbers are those of GTYesNo, whose Inherit it
    /// shares.
    /// </summary>
    public enum GTPsfSyncType
    {
        [GTDisplayName("")]
        Inherit = 2,

        [GTDisplayName("Global_No")]
        No = 0
    }

    /// <summary>
    /// The kind of Windchill context a project works in. Inherit (0) is unset.
    /// </summary>
    public enum GTElrotraWcContextType
    {
        [GTDisplayName("")]
        Inherit = 0,

        [GTDisplayName("Produkt")]
        Produkt = 1,

        [GTDisplayName("Projekt")]
        Projekt = 2,

        [GTDisplayName("Bibliothek")]
        Bibliothek = 3
    }

    /// <summary>
    /// What Creo does when its backup licence server is used. 0 is unset.
    /// </summary>
    public enum GTPtcBackupLicServerBehavior
    {
    }
}
