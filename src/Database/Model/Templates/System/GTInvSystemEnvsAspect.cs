/*
 * PostSharp instance-level aspect that adds the IGTInvSystemEnvs interface and all of its
 * properties to whichever class it is applied to. The property initializers mostly hold Inherit,
 * None, null or empty values, so a fresh instance has no concrete settings of its own.
 * SetToDefault overwrites every property with a fixed concrete value and returns the same instance
 * for chaining. The PSerializable attribute lets PostSharp serialize the aspect instance when it
 * is built and restore it at run time.
 */
using PostSharp.Extensibility;
using PostSharp.Aspects;
using PostSharp.Serialization;
using PostSharp.Aspects.Advices;
using PostSharp.Patterns.Model;
using Database.Model.Templates;
using App_Inventor.DApp.Inventor.Enums;
using Shared.Enums.ELROTRA;

namespace Database.Model.Templates.System
{
    /// <summary>
    /// The class implements the interface itself, so the introduced members below are what satisfy
    /// IntroduceInterface on the target class.
    /// </summary>
    [IntroduceInterface(typeof(IGTInvSystemEnvs))]
    [PSerializable]
    public class GTInvSystemEnvsAspect : InstanceLevelAspect, IGTInvSystemEnvs
    {
        /// <summary>
        /// Every Inherit, None or empty value is replaced with a concrete setting, so after this
        /// call no property is left as Inherit. It returns the aspect instance itself.
        /// </summary>
        public IGTInvSystemEnvs SetToDefault()
        {
            AddInLocation = GTInvAddInLocation.Dependent;
            CanSelectMode = GTYesNo.No;
            ConfigLocation = GTInvConfigFileLocation.Appdata;
            ConfigPath = string.Empty;
            ContentCenterDir = string.Empty;
            CopyAddIns = GTYesNo.Yes;
            CopyApplConfig = GTYesNo.Yes;
            CopyContentCenterLibs = GTYesNo.Yes;
            CopyCustomFile = GTYesNo.Yes;
            CopyPrjFile = GTYesNo.Yes;
            Data = string.Empty;
            // The default borrow duration of 4 stays below the maximum of 14 set further down.
            DefaultLicBorrowDuration = 4;
            DelAddInsDependent = GTYesNo.Yes;
            DelAddInsIndependent = GTYesNo.Yes;
            DelApplConfig = GTYesNo.Yes;
            DelContentCenterLibs = GTYesNo.Yes;
            DelCustomFile = GTYesNo.Yes;
            DelPrjFile = GTYesNo.Yes;
            EnableStopBatches = GTYesNo.No;
            FilterLang = GTYesNo.Yes;
            // The sentinel -1 is set here, while the property initializers leave Id and
            // SystemEnvId at 0 on a fresh instance.
            Id = -1;
            InstallDir = string.Empty;
            // Lang becomes System here, while its initializer uses None rather than Inherit.
            Lang = GTInventorLang.System;
            MaxLicBorrowDuration = 14;
            // The linked standard environment is cleared to null rather than given a default
            // object.
            StandardSystemEnvs = null;
            StartupFolder = string.Empty;
            SyncBeforeProjectStart = GTYesNo.No;
            SystemEnvId = -1;
            UiLocation = GTInvConfigFileLocation.Appdata;
            UiPath = string.Empty;
            UserApplConfig = "config_user.xml";
            // Kept as a template with %GARDENOR_ROOT_DIR% and %username% tokens; nothing in this class
            // expands them.
            UserConfigDir = @"%GARDENOR_ROOT_DIR%\userdata\%username%";
            // The two user file names are bare file names with no directory; UserConfigDir above
            // holds the folder part separately.
            UserCustomFile = "ui_user.xml";
            return this;
        }
        //
        // INTERFACE IMPLEMENTATIONS
        //

        [IntroduceMember]
        public GTInvAddInLocation AddInLocation { get; set; } = GTInvAddInLocation.Inherit;

        /// <summary>
        /// Most yes/no flags start at Inherit, which means they carry no value of their own until
        /// SetToDefault or a caller sets them.
        /// </summary>
        [IntroduceMember]
        public GTYesNo CanSelectMode { get; set; } = GTYesNo.Inherit;

        [IntroduceMember]
        public GTInvConfigFileLocation ConfigLocation { get; set; } = GTInvConfigFileLocation.Inherit;

        [IntroduceMember]
        public string ConfigPath { get; set; } = string.Empty;

        [IntroduceMember]
        public string ContentCenterDir { get; set; } = string.Empty;

        [IntroduceMember]
        public GTYesNo CopyAddIns { get; set; } = GTYesNo.Inherit;

        [IntroduceMember]
        public GTYesNo CopyApplConfig { get; set; } = GTYesNo.Inherit;

        [IntroduceMember]
        public GTYesNo CopyContentCenterLibs { get; set; } = GTYesNo.Inherit;

        [IntroduceMember]
        public GTYesNo CopyCustomFile { get; set; } = GTYesNo.Inherit;

        [IntroduceMember]
        public GTYesNo CopyPrjFile { get; set; } = GTYesNo.Inherit;

        [IntroduceMember]
        public string Data { get; set; } = string.Empty;
        

        /// <summary>
        /// This is nullable and null until it is assigned; SetToDefault makes it 4.
        /// </summary>
        [IntroduceMember]
        public int? DefaultLicBorrowDuration { get; set; } = null;
        

        [IntroduceMember]
        public GTYesNo DelAddInsDependent { get; set; } = GTYesNo.Inherit;

        [IntroduceMember]
        public GTYesNo DelAddInsIndependent { get; set; } = GTYesNo.Inherit;

        [IntroduceMember]
        public GTYesNo DelApplConfig { get; set; } = GTYesNo.Inherit;

        [IntroduceMember]
        public GTYesNo DelContentCenterLibs { get; set; } = GTYesNo.Inherit;

        [IntroduceMember]
        public GTYesNo DelCustomFile { get; set; } = GTYesNo.Inherit;

        [IntroduceMember]
        public GTYesNo DelPrjFile { get; set; } = GTYesNo.Inherit;

        [IntroduceMember]
        public GTYesNo EnableStopBatches { get; set; } = GTYesNo.Inherit;

        [IntroduceMember]
        public GTYesNo FilterLang { get; set; } = GTYesNo.Inherit;

        /// <summary>
        /// OverrideOrIgnore tells PostSharp what to do if the target class already declares Id: it
        /// overrides that member where it can and skips the introduction otherwise. The other
        /// members keep the default action.
        /// </summary>
        [IntroduceMember(OverrideAction = MemberOverrideAction.OverrideOrIgnore)]
        public long Id { get; set; }
        [IntroduceMember]
        public string InstallDir { get; set; } = string.Empty;

        [IntroduceMember]
        public GTInventorLang Lang { get; set; } = GTInventorLang.None;

        [IntroduceMember]
        public int? MaxLicBorrowDuration { get; set; } = null;

        /// <summary>
        /// This uses the same OverrideOrIgnore rule as Id, so a target that already declares this
        /// property does not conflict with the introduction.
        /// </summary>
        [IntroduceMember(OverrideAction = MemberOverrideAction.OverrideOrIgnore)]
        public IGTStandardSystemEnvs StandardSystemEnvs { get; set; } = null;

        [IntroduceMember]
        public string StartupFolder { get; set; } = string.Empty;

        [IntroduceMember]
        public GTYesNo SyncBeforeProjectStart { get; set; } = GTYesNo.Inherit;

        /// <summary>
        /// This has no initializer, so it is 0 until SetToDefault sets it to -1.
        /// </summary>
        [IntroduceMember]
        public long SystemEnvId { get; set; }

        [IntroduceMember]
        public GTInvConfigFileLocation UiLocation { get; set; } = GTInvConfigFileLocation.Inherit;

        [IntroduceMember]
        public string UiPath { get; set; } = string.Empty;

        /// <summary>
        /// This is empty until SetToDefault assigns "config_user.xml".
        /// </summary>
        [IntroduceMember]
        public string UserApplConfig { get; set; } = string.Empty;

        [IntroduceMember]
        public string UserConfigDir { get; set; } = string.Empty;

        [IntroduceMember]
        public string UserCustomFile { get; set; } = string.Empty;
    }
    
}
