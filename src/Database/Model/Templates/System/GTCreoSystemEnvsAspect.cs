/*
 * Adds a large set of Creo system-environment settings to whatever class this aspect is applied
 * to, using PostSharp. The target gains the IGTCreoSystemEnvs interface and a public member for
 * each property, while the values themselves live on one aspect instance per target object. A new
 * instance starts with most switches at Inherit and most strings empty. SetToDefault overwrites
 * nearly all of them with concrete values, including paths containing %VAR% tokens and a server
 * name and URL read from the local machine at call time. The private GetFqdn helper builds the
 * host part of that URL.
 */
using PostSharp.Aspects;
using PostSharp.Aspects.Advices;
using PostSharp.Extensibility;
using PostSharp.Serialization;
using System;
using System.Net.NetworkInformation;

namespace Database.Model.Templates.System
{
    /// <summary>
    /// PSerializable lets PostSharp serialize the aspect at build time. As an InstanceLevelAspect
    /// it gets one instance per target object, so each target object holds its own copy of every
    /// value below. IntroduceInterface makes the target implement IGTCreoSystemEnvs by forwarding
    /// its calls to that instance.
    /// </summary>
    [PSerializable]
    [IntroduceInterface(typeof(IGTCreoSystemEnvs))]
    public class GTCreoSystemEnvsAspect : InstanceLevelAspect, IGTCreoSystemEnvs
    {
        #region IGTCreoSytemEnvs

        /// <summary>
        /// A plain IntroduceMember uses the default override action, so the build fails if the
        /// target class already has a member of the same name. Otherwise the property is added to
        /// the target as a public member backed by this aspect.
        /// </summary>
        [IntroduceMember]
        public string AltPath { get; set; } = string.Empty;

        [IntroduceMember]
        public Shared.Enums.ELROTRA.GTYesNo AutoReg { get; set; } = Shared.Enums.ELROTRA.GTYesNo.Inherit;

        [IntroduceMember]
        public Shared.Enums.ELROTRA.GTYesNo AutoRen { get; set; } = Shared.Enums.ELROTRA.GTYesNo.Inherit;

        [IntroduceMember]
        public string BrowserUrls { get; set; } = string.Empty;

        [IntroduceMember]
        public Shared.Enums.ELROTRA.GTYesNo CalLicExtensions { get; set; } = Shared.Enums.ELROTRA.GTYesNo.Inherit;

        [IntroduceMember]
        public Shared.Enums.ELROTRA.GTYesNo CompressWs { get; set; } = Shared.Enums.ELROTRA.GTYesNo.Inherit;

        [IntroduceMember]
        public Api.Enums.ELROTRA.GTConfigFileLocation ConfigFileLocation { get; set; } =
            Api.Enums.ELROTRA.GTConfigFileLocation.Inherit;

        [IntroduceMember]
        public Shared.Enums.ELROTRA.GTYesNo ConfigInHome { get; set; } = Shared.Enums.ELROTRA.GTYesNo.Inherit;

        [IntroduceMember]
        public Shared.Enums.ELROTRA.GTYesNo CopyConfigPro { get; set; } = Shared.Enums.ELROTRA.GTYesNo.Inherit;

        [IntroduceMember]
        public Shared.Enums.ELROTRA.GTYesNo CopyConfigSup { get; set; } = Shared.Enums.ELROTRA.GTYesNo.Inherit;

        [IntroduceMember]
        public Shared.Enums.ELROTRA.GTYesNo CopyConfigUi { get; set; } = Shared.Enums.ELROTRA.GTYesNo.Inherit;

        [IntroduceMember]
        public Shared.Enums.ELROTRA.GTYesNo CopyConfVal { get; set; } = Shared.Enums.ELROTRA.GTYesNo.Inherit;

        [IntroduceMember]
        public string CreoAgentHome { get; set; } = string.Empty;

        [IntroduceMember]
        public string Data { get; set; } = string.Empty;

        /// <summary>
        /// Nullable numbers without an initializer, like this one, start as null. SetToDefault
        /// gives this one 10 and MaxLicBorrowDuration 14.
        /// </summary>
        [IntroduceMember]
        public int? DefaultLicBorrowDuration { get; set; }

        [IntroduceMember]
        public Shared.Enums.ELROTRA.GTYesNo DelConfigProInAltPath { get; set; } = Shared.Enums.ELROTRA.GTYesNo.Inherit;

        [IntroduceMember]
        public Shared.Enums.ELROTRA.GTYesNo DelConfigProInHome { get; set; } = Shared.Enums.ELROTRA.GTYesNo.Inherit;

        [IntroduceMember]
        public Shared.Enums.ELROTRA.GTYesNo DelConfigProInStart { get; set; } = Shared.Enums.ELROTRA.GTYesNo.Inherit;

        [IntroduceMember]
        public Shared.Enums.ELROTRA.GTYesNo DelConfigProInText { get; set; } = Shared.Enums.ELROTRA.GTYesNo.Inherit;

        [IntroduceMember]
        public Shared.Enums.ELROTRA.GTYesNo DelConfigSupInAltPath { get; set; } = Shared.Enums.ELROTRA.GTYesNo.Inherit;

        [IntroduceMember]
        public Shared.Enums.ELROTRA.GTYesNo DelConfigSupInText { get; set; } = Shared.Enums.ELROTRA.GTYesNo.Inherit;

        [IntroduceMember]
        public Shared.Enums.ELROTRA.GTYesNo DelConfigUiInAltPath { get; set; } = Shared.Enums.ELROTRA.GTYesNo.Inherit;

        [IntroduceMember]
        public Shared.Enums.ELROTRA.GTYesNo DelConfigUiInHome { get; set; } = Shared.Enums.ELROTRA.GTYesNo.Inherit;

        [IntroduceMember]
        public Shared.Enums.ELROTRA.GTYesNo DelConfigUiInStart { get; set; } = Shared.Enums.ELROTRA.GTYesNo.Inherit;

        [IntroduceMember]
        public Shared.Enums.ELROTRA.GTYesNo DelConfigUiInText { get; set; } = Shared.Enums.ELROTRA.GTYesNo.Inherit;

        [IntroduceMember]
        public Shared.Enums.ELROTRA.GTYesNo DeleteConfVal { get; set; } = Shared.Enums.ELROTRA.GTYesNo.Inherit;

        [IntroduceMember]
        public Shared.Enums.ELROTRA.GTYesNo DisplayCreoSel { get; set; } = Shared.Enums.ELROTRA.GTYesNo.Inherit;

        [IntroduceMember]
        public Api.Enums.ELROTRA.GTDisplayProjects DisplayInvalidProjects { get; set; } =
            Api.Enums.ELROTRA.GTDisplayProjects.Inherit;

        [IntroduceMember]
        public Shared.Enums.ELROTRA.GTYesNo DisplayLangSel { get; set; } = Shared.Enums.ELROTRA.GTYesNo.Inherit;

        [IntroduceMember]
        public Shared.Enums.ELROTRA.GTYesNo DupGroup { get; set; } = Shared.Enums.ELROTRA.GTYesNo.Inherit;

        [IntroduceMember]
        public Shared.Enums.ELROTRA.GTYesNo EnableStopBatches { get; set; } = Shared.Enums.ELROTRA.GTYesNo.Inherit;

        [IntroduceMember]
        public Shared.Enums.ELROTRA.GTYesNo EnableWfKeys { get; set; } = Shared.Enums.ELROTRA.GTYesNo.Inherit;

        [IntroduceMember]
        public Shared.Enums.ELROTRA.GTYesNo FilterCreoLang { get; set; } = Shared.Enums.ELROTRA.GTYesNo.Inherit;

        [IntroduceMember]
        public Shared.Enums.ELROTRA.GTYesNo GetLicExtensions { get; set; } = Shared.Enums.ELROTRA.GTYesNo.Inherit;

        [IntroduceMember]
        public Shared.Enums.ELROTRA.GTYesNo GetUsedBy { get; set; } = Shared.Enums.ELROTRA.GTYesNo.Inherit;

        public Shared.Enums.ELROTRA.GTYesNo GtfcAdmin { get; set; } = Shared.Enums.ELROTRA.GTYesNo.Inherit;

        /// <summary>
        /// With OverrideOrIgnore, if the target already has an Id that the aspect cannot override,
        /// the introduction is skipped instead of failing the build. In that case the target's own
        /// Id is the one in effect.
        /// </summary>
        [IntroduceMember(OverrideAction = MemberOverrideAction.OverrideOrIgnore)]
        public long Id { get; set; }

        /// <summary>
        /// Starts at None rather than Inherit, and SetToDefault switches it to System.
        /// </summary>
        [IntroduceMember]
        public Api.Enums.ELROTRA.GTCreoLangId Lang { get; set; } = Api.Enums.ELROTRA.GTCreoLangId.None;

        /// <summary>
        /// MaxHttpUpload, ProWtThreads and StopWssize all start at 4 on a new instance. After
        /// SetToDefault, MaxHttpUpload is still 4, StopWssize becomes 0 and ProWtThreads keeps
        /// whatever value it had.
        /// </summary>
        [IntroduceMember]
        public int? MaxHttpUpload { get; set; } = 4;

        [IntroduceMember]
        public int? MaxLicBorrowDuration { get; set; }

        [IntroduceMember]
        public string Mc { get; set; } = string.Empty;

        [IntroduceMember]
        public Shared.Enums.ELROTRA.GTYesNo OnlyProjectKey { get; set; } = Shared.Enums.ELROTRA.GTYesNo.Inherit;

        [IntroduceMember]
        public Shared.Enums.ELROTRA.GTYesNo OptimizeActivex { get; set; } = Shared.Enums.ELROTRA.GTYesNo.Inherit;

        [IntroduceMember]
        public string PlotConfigDir { get; set; } = string.Empty;

        [IntroduceMember]
        public string PlotFileDir { get; set; } = string.Empty;

        [IntroduceMember]
        public string ProeDir { get; set; } = string.Empty;

        [IntroduceMember]
        public string ProeStdKey { get; set; } = string.Empty;

        [IntroduceMember]
        public string ProeUserDir { get; set; } = string.Empty;

        [IntroduceMember]
        public int? ProWtThreads { get; set; } = 4;

        [IntroduceMember]
        public int? PTCDefaultLicServer { get; set; }

        [IntroduceMember]
        public string PtcWfCache { get; set; } = string.Empty;

        [IntroduceMember]
        public string PtcWfRoot { get; set; } = string.Empty;

        [IntroduceMember]
        public Shared.Enums.ELROTRA.GTYesNo ShowLics { get; set; } = Shared.Enums.ELROTRA.GTYesNo.Inherit;

        [IntroduceMember]
        public Shared.Enums.ELROTRA.GTYesNo ShowNewVersionNotification { get; set; } = Shared.Enums.ELROTRA.GTYesNo.Inherit;

        /// <summary>
        /// Follows the same OverrideOrIgnore rule as Id. Nothing in this aspect assigns the
        /// reference, so it stays null unless the target or a caller supplies one.
        /// </summary>
        [IntroduceMember(OverrideAction = MemberOverrideAction.OverrideOrIgnore)]
        public IGTStandardSystemEnvs StandardSystemEnvs { get; set; }

        [IntroduceMember]
        public int? StopWssize { get; set; } = 4;

        [IntroduceMember]
        public Shared.Enums.ELROTRA.GTYesNo SyncBeforeProjectStart { get; set; } = Shared.Enums.ELROTRA.GTYesNo.Inherit;

        [IntroduceMember]
        public Shared.Enums.ELROTRA.GTYesNo SyncOnDisconnect { get; set; } = Shared.Enums.ELROTRA.GTYesNo.Inherit;

        [IntroduceMember]
        public Api.Enums.ELROTRA.GTPsfSyncType SyncProeKeys { get; set; } = Api.Enums.ELROTRA.GTPsfSyncType.Inherit;

        [IntroduceMember]
        public long SystemEnvId { get; set; }

        [IntroduceMember]
        public int? TimeoutFlexServer { get; set; }

        [IntroduceMember]
        public string TrailDir { get; set; } = string.Empty;

        [IntroduceMember]
        public Api.Enums.ELROTRA.GTUiFileLocation UiFileLocation { get; set; } = Api.Enums.ELROTRA.GTUiFileLocation.Inherit;

        [IntroduceMember]
        public Shared.Enums.ELROTRA.GTYesNo UseAltPath { get; set; } = Shared.Enums.ELROTRA.GTYesNo.Inherit;

        /// <summary>
        /// Has no initializer, so it starts at the enum's zero value rather than Inherit.
        /// SetToDefault sets it to No.
        /// </summary>
        [IntroduceMember]
        public Api.Enums.ELROTRA.GTTbxSearchMode UsePdm { get; set; }

        [IntroduceMember]
        public string UserConfigDir { get; set; } = string.Empty;

        [IntroduceMember]
        public string UserConfigPro { get; set; } = string.Empty;

        [IntroduceMember]
        public string UserConfigUi { get; set; } = string.Empty;

        [IntroduceMember]
        public string WcContext { get; set; } = string.Empty;

        [IntroduceMember]
        public Api.Enums.ELROTRA.GTElrotraWcContextType WcContextType { get; set; } = Api.Enums.ELROTRA.GTElrotraWcContextType.Inherit;

        [IntroduceMember]
        public Shared.Enums.ELROTRA.GTYesNo WcSetOnline { get; set; } = Shared.Enums.ELROTRA.GTYesNo.Inherit;

        [IntroduceMember]
        public string WcSrvName { get; set; } = string.Empty;

        [IntroduceMember]
        public string WcSrvUrl { get; set; } = string.Empty;

        [IntroduceMember]
        public string WcWs { get; set; } = string.Empty;

        #endregion

        #region Publizierte Methode

        /// <summary>
        /// With OverrideOrFail, the build fails if the target already has a SetToDefault that this
        /// aspect cannot override. The call changes the aspect-held values in place, so every
        /// reference to the same target object sees the reset.
        /// </summary>
        [IntroduceMember(OverrideAction = MemberOverrideAction.OverrideOrFail)]
        public IGTCreoSystemEnvs SetToDefault()
        {
            // This sets every property to a concrete value so the reset no longer inherits from a
            // parent level. The exceptions are FilterCreoLang, which stays Inherit, and Id,
            // StandardSystemEnvs, PTCDefaultLicServer, EnableWfKeys, SyncProeKeys and
            // ProWtThreads, which are not touched.
            AltPath = string.Empty;
            // UseAltPath becomes No while AltPath is emptied, so after a reset the alternate path
            // is both switched off and blank.
            UseAltPath = Shared.Enums.ELROTRA.GTYesNo.No;
            AutoReg = Shared.Enums.ELROTRA.GTYesNo.No;
            AutoRen = Shared.Enums.ELROTRA.GTYesNo.No;
            BrowserUrls = string.Empty;
            CalLicExtensions = Shared.Enums.ELROTRA.GTYesNo.No;
            CompressWs = Shared.Enums.ELROTRA.GTYesNo.No;
            ConfigFileLocation = Api.Enums.ELROTRA.GTConfigFileLocation.Usr;
            ConfigInHome = Shared.Enums.ELROTRA.GTYesNo.No;
            CopyConfigPro = Shared.Enums.ELROTRA.GTYesNo.Yes;
            CopyConfigSup = Shared.Enums.ELROTRA.GTYesNo.Yes;
            CopyConfigUi = Shared.Enums.ELROTRA.GTYesNo.Yes;
            CopyConfVal = Shared.Enums.ELROTRA.GTYesNo.Yes;
            // Path defaults are stored as literal strings and the %...% tokens are not expanded
            // here. Whatever reads these values must resolve the environment variables itself.
            CreoAgentHome = "%APPDATA%\\PTC\\ProENGINEER\\%GARDENOR_PROERELEASE%";
            DefaultLicBorrowDuration = 10;
            DelConfigProInAltPath = Shared.Enums.ELROTRA.GTYesNo.Yes;
            DelConfigProInHome = Shared.Enums.ELROTRA.GTYesNo.Yes;
            DelConfigProInStart = Shared.Enums.ELROTRA.GTYesNo.Yes;
            DelConfigProInText = Shared.Enums.ELROTRA.GTYesNo.Yes;
            DelConfigSupInAltPath = Shared.Enums.ELROTRA.GTYesNo.Yes;
            DelConfigSupInText = Shared.Enums.ELROTRA.GTYesNo.Yes;
            DelConfigUiInAltPath = Shared.Enums.ELROTRA.GTYesNo.Yes;
            DelConfigUiInHome = Shared.Enums.ELROTRA.GTYesNo.No;
            DelConfigUiInStart = Shared.Enums.ELROTRA.GTYesNo.No;
            DelConfigUiInText = Shared.Enums.ELROTRA.GTYesNo.Yes;
            DeleteConfVal = Shared.Enums.ELROTRA.GTYesNo.No;
            DisplayCreoSel = Shared.Enums.ELROTRA.GTYesNo.No;
            DisplayInvalidProjects = Api.Enums.ELROTRA.GTDisplayProjects.Yes;
            DisplayLangSel = Shared.Enums.ELROTRA.GTYesNo.No;
            DupGroup = Shared.Enums.ELROTRA.GTYesNo.Yes;
            EnableStopBatches = Shared.Enums.ELROTRA.GTYesNo.No;
            GetLicExtensions = Shared.Enums.ELROTRA.GTYesNo.Yes;
            GetUsedBy = Shared.Enums.ELROTRA.GTYesNo.No;
            // A reset sets SystemEnvId to -1, which differs from the 0 a new instance starts with.
            SystemEnvId = -1;
            Lang = Api.Enums.ELROTRA.GTCreoLangId.System;
            GtfcAdmin = Shared.Enums.ELROTRA.GTYesNo.No;
            MaxHttpUpload = 4;
            MaxLicBorrowDuration = 14;
            OptimizeActivex = Shared.Enums.ELROTRA.GTYesNo.No;
            OnlyProjectKey = Shared.Enums.ELROTRA.GTYesNo.Yes;
            PlotConfigDir = "%GARDENOR_CONFIGURATION_DIR%\\plot";
            PlotFileDir = "%TEMP%";
            ProeDir = string.Empty;
            ProeStdKey = string.Empty;
            ProeUserDir = string.Empty;
            // The cache path refers to a %PTC_WF_ROOT% token, not to the PtcWfRoot value set on
            // the next line. The two match only if that variable is defined the same way.
            PtcWfCache = "%PTC_WF_ROOT%\\Cache";
            PtcWfRoot = "%APPDATA%\\PTC\\ProENGINEER\\%GARDENOR_PROERELEASE%";
            ShowLics = Shared.Enums.ELROTRA.GTYesNo.Yes;
            Data = string.Empty;
            DupGroup = Shared.Enums.ELROTRA.GTYesNo.Yes;
            Mc = string.Empty;
            OnlyProjectKey = Shared.Enums.ELROTRA.GTYesNo.No;
            StopWssize = 0;
            WcContext = "Standard";
            WcContextType = Api.Enums.ELROTRA.GTElrotraWcContextType.Produkt;
            WcSetOnline = Shared.Enums.ELROTRA.GTYesNo.No;
            // Both the server name and the URL come from the machine running this call, so a reset
            // on a different computer yields different values. The name is the plain machine name,
            // while the URL uses the host and domain returned by GetFqdn.
            WcSrvName = Environment.MachineName;
            WcSrvUrl = "http://" + GetFqdn() + "/Windchill";
            WcWs = "Standard";
            SyncBeforeProjectStart = Shared.Enums.ELROTRA.GTYesNo.No;
            SyncOnDisconnect = Shared.Enums.ELROTRA.GTYesNo.No;
            UsePdm = Api.Enums.ELROTRA.GTTbxSearchMode.No;
            TrailDir = "%TEMP%\\Proe";
            UiFileLocation = Api.Enums.ELROTRA.GTUiFileLocation.AppData;
            UserConfigDir = "%GARDENOR_ROOT_DIR%\\userdata\\%username%";
            UserConfigPro = "config_user.pro";
            UserConfigUi = "config_user.ui";
            FilterCreoLang = Shared.Enums.ELROTRA.GTYesNo.Inherit;
            // TimeoutFlexServer changes from its initial null to 0.
            TimeoutFlexServer = 0;
            ShowNewVersionNotification = Shared.Enums.ELROTRA.GTYesNo.No;
            // Returns this aspect instance, which implements IGTCreoSystemEnvs itself and holds
            // the same values the target exposes, so calls can be chained.
            return this;
        }

        #endregion

        #region Private Methode

        /// <summary>
        /// Builds a dotted host name from the local network settings. It is static and reads fresh
        /// values on each call.
        /// </summary>
        private static string GetFqdn()
        {
            IPGlobalProperties properties = IPGlobalProperties.GetIPGlobalProperties();
            return properties.HostName + "." + properties.DomainName;
        }

        #endregion
    }
}
