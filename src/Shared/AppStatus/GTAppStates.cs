/*
 * Lists the application states as one enum and tags each member with two attributes: a GTString
 * text and a GTAppStatusVoter category name that groups related states. The categories in use are
 * AppMode, Gui, RunMode, SyncStates, DAppFound and Restart. Members of one category are not always
 * next to each other, so a category can only be collected by reading the attribute, not by taking
 * a range of values. DoNotSend is the one member with neither attribute.
 */
using Shared.Enums.Attributes;

namespace Shared.AppStatus
{
    /// <summary>
    /// No member has an explicit value, so values count up from 0 by position: Admin is 0,
    /// DoNotSend is 51 and AdminReadOnly is 57. Inserting a member anywhere but the end renumbers
    /// every member after it.
    /// </summary>
    public enum GTAppStates
    {
        /// <summary>
        /// AppMode has 16 members in all, split between this start of the enum and the block from
        /// Education to AdminReadOnly.
        /// </summary>
        [GTString("Admin")]
        [GTAppStatusVoter("AppMode")]
        Admin,

        [GTString("Starter")]
        [GTAppStatusVoter("AppMode")]
        Starter,

        /// <summary>
        /// The attributes here are in the reverse order from most members, which has no effect
        /// because C# does not order attributes.
        /// </summary>
        [GTAppStatusVoter("Gui")]
        [GTString("Gui")]
        Gui,

        /// <summary>
        /// NoGui votes in the same Gui category as Gui, so one category holds both choices.
        /// </summary>
        [GTAppStatusVoter("Gui")]
        [GTString("NoGui")]
        NoGui,

        /// <summary>
        /// RunMode groups Local, Network, SyncMode and Worker.
        /// </summary>
        [GTAppStatusVoter("RunMode")]
        [GTString("Local")]
        Local,

        [GTAppStatusVoter("RunMode")]
        [GTString("Network")]
        Network,

        [GTAppStatusVoter("RunMode")]
        [GTString("SyncMode")]
        SyncMode,

        [GTAppStatusVoter("RunMode")]
        [GTString("Worker")]
        Worker,

        [GTAppStatusVoter("SyncStates")]
        [GTString("SyncEnabled")]
        SyncEnabled,

        [GTAppStatusVoter("SyncStates")]
        [GTString("SyncDisabled")]
        SyncDisabled,

        /// <summary>
        /// The text is "Syncalert" with a lower-case a, unlike the casing in SyncAlertServerUpdate,
        /// so a case-sensitive comparison must use exactly this text.
        /// </summary>
        [GTAppStatusVoter("SyncStates")]
        [GTString("Syncalert")]
        Syncalert,

        [GTAppStatusVoter("SyncStates")]
        [GTString("SyncAlertServerUpdate")]
        SyncAlertServerUpdate,

        [GTAppStatusVoter("SyncStates")]
        [GTString("SyncRunning")]
        SyncRunning,

        [GTAppStatusVoter("SyncStates")]
        [GTString("NeedsRestart")]
        NeedsRestart,

        [GTAppStatusVoter("SyncStates")]
        [GTString("InitSync")]
        InitSync,

        [GTAppStatusVoter("SyncStates")]
        [GTString("DbIsSyncing")]
        DbIsSyncing,

        [GTAppStatusVoter("SyncStates")]
        [GTString("CreoSyncRunning")]
        CreoSyncRunning,

        [GTAppStatusVoter("SyncStates")]
        [GTString("SystemSyncRunning")]
        SystemSyncRunning,

        [GTAppStatusVoter("SyncStates")]
        [GTString("IgnoreSnycFlags")]
        IgnoreSnycFlags,

        [GTAppStatusVoter("SyncStates")]
        [GTString("UnderConstruction")]
        UnderConstruction,

        [GTAppStatusVoter("SyncStates")]
        [GTString("SyncPaused")]
        SyncPaused,

        [GTAppStatusVoter("SyncStates")]
        [GTString("ManualSync")]
        ManualSync,

        [GTAppStatusVoter("SyncStates")]
        [GTString("SyncServerNotReachable")]
        SyncServerNotReachable,

        /// <summary>
        /// DAppFound has 13 members. From AutoCadFound on, they alternate with SyncStates entries
        /// such as AutoCadSyncRunning.
        /// </summary>
        [GTAppStatusVoter("DAppFound")]
        [GTString("XtopFound")]
        XtopFound,

        [GTAppStatusVoter("DAppFound")]
        [GTString("MathcadFound")]
        MathcadFound,

        [GTAppStatusVoter("DAppFound")]
        [GTString("KeyshotFound")]
        KeyshotFound,

        /// <summary>
        /// The member name is KeyVrFound but its text is "KeyVRFound", so the name and the string
        /// differ in casing.
        /// </summary>
        [GTAppStatusVoter("DAppFound")]
        [GTString("KeyVRFound")]
        KeyVrFound,

        [GTAppStatusVoter("DAppFound")]
        [GTString("IllustrateFound")]
        IllustrateFound,

        [GTAppStatusVoter("DAppFound")]
        [GTString("GeomoagicFound")]
        GeomoagicFound,

        [GTAppStatusVoter("DAppFound")]
        [GTString("SchematicsFound")]
        SchematicsFound,

        [GTAppStatusVoter("DAppFound")]
        [GTString("CreoViewFound")]
        CreoViewFound,

        [GTAppStatusVoter("DAppFound")]
        [GTString("AutoCadFound")]
        AutoCadFound,

        /// <summary>
        /// This member sits among the DAppFound entries but votes under SyncStates, as do the other
        /// SyncRunning members below.
        /// </summary>
        [GTAppStatusVoter("SyncStates")]
        [GTString("AutoCadSyncRunning")]
        AutoCadSyncRunning,

        [GTAppStatusVoter("DAppFound")]
        [GTString("SolidWorksFound")]
        SolidWorksFound,

        [GTAppStatusVoter("SyncStates")]
        [GTString("SolidWorksSyncRunning")]
        SolidWorksSyncRunning,

        [GTAppStatusVoter("DAppFound")]
        [GTString("InventorFound")]
        InventorFound,

        [GTAppStatusVoter("SyncStates")]
        [GTString("InventorSyncRunning")]
        InventorSyncRunning,

        /// <summary>
        /// This is the only member of the Restart category and the only text written in upper case
        /// with an underscore.
        /// </summary>
        [GTAppStatusVoter("Restart")]
        [GTString("START_MINIMIZED")]
        StartMinimized,

        [GTAppStatusVoter("DAppFound")]
        [GTString("ModelingFound")]
        ModelingFound,

        [GTAppStatusVoter("DAppFound")]
        [GTString("DraftingFound")]
        DraftingFound,

        [GTAppStatusVoter("SyncStates")]
        [GTString("ModelingSyncRunning")]
        ModelingSyncRunning,

        [GTAppStatusVoter("SyncStates")]
        [GTString("DraftingSyncRunning")]
        DraftingSyncRunning,

        [GTString("ProjectSyncerOnly")]
        [GTAppStatusVoter("SyncStates")]
        ProjectSyncerOnly,

        [GTAppStatusVoter("AppMode")]
        [GTString("Education")]
        Education,

        [GTAppStatusVoter("AppMode")]
        [GTString("FullVersion")]
        FullVersion,

        /// <summary>
        /// Program is not configured properly and the GUI is shown with fail hints.
        /// </summary>
        [GTAppStatusVoter("AppMode")]
        [GTString("FailSafe")]
        FailSafe,

        [GTAppStatusVoter("AppMode")]
        [GTString("Borrow")]
        Borrow,

        [GTAppStatusVoter("AppMode")]
        [GTString("Debug")]
        Debug,

        [GTAppStatusVoter("AppMode")]
        [GTString("Init")]
        Init,

        [GTAppStatusVoter("AppMode")]
        [GTString("DbMigrationRunning")]
        DbMigrationRunning,

        [GTAppStatusVoter("AppMode")]
        [GTString("UpdateFailed")]
        UpdateFailed,

        /// <summary>
        /// This member carries no attributes, so it has no GTString text and no voter category. Its
        /// numeric value is 51.
        /// </summary>
        DoNotSend,

        [GTAppStatusVoter("AppMode")]
        [GTString("LicTimeout")]
        LicTimeout,

        [GTAppStatusVoter("AppMode")]
        [GTString("Hotline")]
        Hotline,

        [GTAppStatusVoter("AppMode")]
        [GTString("CreoDebug")]
        CreoDebug,

        [GTAppStatusVoter("AppMode")]
        [GTString("ChangeUnit")]
        ChangeUnit,

        [GTAppStatusVoter("AppMode")]
        [GTString("Validation")]
        Validation,

        /// <summary>
        /// This is the last member, so adding new states after it leaves every existing value
        /// unchanged.
        /// </summary>
        [GTAppStatusVoter("AppMode")]
        [GTString("AdminReadOnly")]
        AdminReadOnly




    }
}
