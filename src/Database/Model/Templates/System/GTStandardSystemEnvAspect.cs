
/*
 * A PostSharp instance-level aspect that adds IGTStandardSystemEnvs and its settings properties to
 * whatever class it is applied to, so each target instance gets its own copy of these values. A
 * new instance defers almost everything: the GTYesNo, GTDisplayProjects and GTSyncCronType
 * settings start at Inherit, text at empty, and numbers at null. SetToDefault replaces those
 * placeholders with concrete values in one pass and hands the same object back through the
 * interface. PSerializable lets PostSharp serialize the aspect itself.
 */
using PostSharp.Aspects;
using PostSharp.Aspects.Advices;
using PostSharp.Serialization;

using Shared.Enums.ELROTRA;

namespace Database.Model.Templates.System
{
    /// <summary>
    /// The interface is added to the target type, and its implementation comes from the
    /// IntroduceMember properties below.
    /// </summary>
    [IntroduceInterface(typeof(IGTStandardSystemEnvs))]
    [PSerializable]
    public class GTStandardSystemEnvAspect : InstanceLevelAspect, IGTStandardSystemEnvs
    {
        #region Properties

        [IntroduceMember] public GTYesNo AlwaysShowPaa { get; set; } = GTYesNo.Inherit;
        [IntroduceMember] public string AuthProvider { get; set; } = string.Empty;
        /// <summary>
        /// This is the only introduced property without an initializer, so it starts as null, and
        /// SetToDefault never assigns it.
        /// </summary>
        [IntroduceMember] public byte[] AuthProviderConfig { get; set; }
        [IntroduceMember] public string AuthProviderSignature { get; set; } = string.Empty;
        [IntroduceMember] public GTYesNo Autostart { get; set; } = GTYesNo.Inherit;
        [IntroduceMember] public GTYesNo CreateDesktopLink { get; set; } = GTYesNo.Inherit;
        [IntroduceMember] public string Data { get; set; } = string.Empty;
        /// <summary>
        /// The nullable int settings start as null rather than 0. This keeps a missing value apart
        /// from an explicit zero.
        /// </summary>
        [IntroduceMember] public int? DefaultLicBorrowDuration { get; set; }
        [IntroduceMember] public int? DeleteFromClient { get; set; }
        [IntroduceMember] public string DesktopLinkArguments { get; set; } = string.Empty;
        [IntroduceMember] public string DesktopLinkDisplayName { get; set; } = string.Empty;
        [IntroduceMember] public string DesktopLinkExecutionPath { get; set; } = string.Empty;
        [IntroduceMember] public int? DisableSatServer { get; set; }
        [IntroduceMember] public GTYesNo DisableSupport { get; set; } = GTYesNo.Inherit;
        [IntroduceMember] public Api.Enums.ELROTRA.GTDisplayProjects DisplayInvalidProjects { get; set; } = Api.Enums.ELROTRA.GTDisplayProjects.Inherit;
        [IntroduceMember] public GTYesNo DisplayLangSel { get; set; } = GTYesNo.Inherit;
        [IntroduceMember] public GTYesNo DisplayWarnings { get; set; } = GTYesNo.Inherit;
        [IntroduceMember] public GTYesNo GetUsedBy { get; set; } = GTYesNo.Inherit;
        [IntroduceMember] public string HelpUrl { get; set; } = string.Empty;
        /// <summary>
        /// Unlike the other members, Id uses OverrideOrIgnore, so a target that already has an Id
        /// does not cause an introduction conflict.
        /// </summary>
        [IntroduceMember(OverrideAction = MemberOverrideAction.OverrideOrIgnore)] public long Id { get; set; }
        [IntroduceMember] public int? ItemsPerPage { get; set; }
        [IntroduceMember] public int? LicenseAutoCheckin { get; set; }
        [IntroduceMember] public GTYesNo LogNoProjectPermissions { get; set; } = GTYesNo.Inherit;
        [IntroduceMember] public int? MaxLicBorrowDuration { get; set; }
        [IntroduceMember] public GTYesNo PersistentStoolsLws { get; set; } = GTYesNo.Inherit;
        [IntroduceMember] public GTYesNo PersistentUserLws { get; set; } = GTYesNo.Inherit;
        [IntroduceMember] public GTYesNo SendErrorResult { get; set; } = GTYesNo.Inherit;
        [IntroduceMember] public GTYesNo SendResult { get; set; } = GTYesNo.Inherit;
        [IntroduceMember] public GTYesNo ShowAutoProjects { get; set; } = GTYesNo.Inherit;
        [IntroduceMember] public GTYesNo ShowLics { get; set; } = GTYesNo.Inherit;
        [IntroduceMember] public GTYesNo ShowNewVersionNotification { get; set; } = GTYesNo.Inherit;
        [IntroduceMember] public string StoolsLw { get; set; } = string.Empty;
        [IntroduceMember] public GTYesNo StoolsLwMapping { get; set; } = GTYesNo.Inherit;
        [IntroduceMember] public string StoolsLwPath { get; set; } = string.Empty;
        [IntroduceMember] public string StoolsServer { get; set; } = string.Empty;
        [IntroduceMember] public GTYesNo SyncActive { get; set; } = GTYesNo.Inherit;
        [IntroduceMember] public GTSyncCronType SyncCronType { get; set; } = GTSyncCronType.Inherit;
        [IntroduceMember] public string SyncDestination { get; set; } = string.Empty;
        [IntroduceMember] public int? SyncInterval { get; set; }
        [IntroduceMember] public int? TimeoutFlexserver { get; set; }
        [IntroduceMember] public string UserApplConfig { get; set; } = string.Empty;
        [IntroduceMember] public string UserConfigDir { get; set; } = string.Empty;
        [IntroduceMember] public string UserConfigPro { get; set; } = string.Empty;
        [IntroduceMember] public string UserLw { get; set; } = string.Empty;
        [IntroduceMember] public GTYesNo UserLwMapping { get; set; } = GTYesNo.Inherit;
        [IntroduceMember] public string UserServer { get; set; } = string.Empty;

        #endregion

        /// <summary>
        /// Overwrites every introduced property except AuthProviderConfig, whatever it held before.
        /// Calling it again therefore discards earlier edits to those settings. Most Inherit values
        /// become Yes or No, DeleteFromClient and LicenseAutoCheckin are reset to null, and
        /// SyncActive stays at Inherit.
        /// </summary>
        public IGTStandardSystemEnvs SetToDefault()
        {
            AlwaysShowPaa = GTYesNo.No;
            AuthProvider = "Windows User";
            AuthProviderSignature = string.Empty;
            Autostart = GTYesNo.Yes;
            CreateDesktopLink = GTYesNo.No;
            Data = string.Empty;
            // The default borrow duration of 10 stays below the maximum of 14 set further down.
            DefaultLicBorrowDuration = 10;
            DeleteFromClient = default(int?);
            DesktopLinkArguments = string.Empty;
            DesktopLinkDisplayName = string.Empty;
            DesktopLinkExecutionPath = string.Empty;
            DisableSatServer = 1;
            DisableSupport = GTYesNo.No;
            DisplayInvalidProjects = Api.Enums.ELROTRA.GTDisplayProjects.Yes;
            DisplayLangSel = GTYesNo.No;
            DisplayWarnings = GTYesNo.Yes;
            GetUsedBy = GTYesNo.No;
            HelpUrl = string.Empty;
            ItemsPerPage = 4;
            LicenseAutoCheckin = default(int?);
            LogNoProjectPermissions = GTYesNo.No;
            MaxLicBorrowDuration = 14;
            PersistentStoolsLws = GTYesNo.No;
            PersistentUserLws = GTYesNo.No;
            SendErrorResult = GTYesNo.No;
            SendResult = GTYesNo.No;
            ShowAutoProjects = GTYesNo.No;
            ShowLics = GTYesNo.No;
            ShowNewVersionNotification = GTYesNo.No;
            StoolsLw = string.Empty;
            StoolsLwMapping = GTYesNo.No;
            StoolsLwPath = string.Empty;
            StoolsServer = string.Empty;
            // SyncActive is left at Inherit rather than given a Yes or No value, even though
            // SyncCronType, SyncInterval and the other sync settings get concrete values.
            SyncActive = GTYesNo.Inherit;
            SyncCronType = GTSyncCronType.Cron;
            SyncDestination = string.Empty;
            SyncInterval = 120;
            TimeoutFlexserver = 30;
            UserApplConfig = "%GARDENOR_ROOT_DIR%\\userdata\\%username%";
            UserConfigDir = string.Empty;
            UserConfigPro = string.Empty;
            UserLw = string.Empty;
            UserLwMapping = GTYesNo.No;
            UserServer = string.Empty;

            // Id gets -1 instead of the long default of 0. It is assigned after all the settings.
            Id = -1;

            // The method returns this aspect instance itself, not a copy, so a caller can chain
            // calls right after resetting.
            return this;
        }
    }
}
