/*
 * A PostSharp instance-level aspect that adds the IGTAcadSystemEnvs interface and its properties
 * to the class it is applied to, with each property kept on the aspect instance. The initializers
 * give an unset state: ids of -1, empty strings, null borrow durations and GTYesNo.Inherit
 * switches. SetToDefault replaces that state with concrete values and returns the same object
 * typed as the interface.
 */
using PostSharp.Aspects;
using PostSharp.Aspects.Advices;
using PostSharp.Extensibility;

using PostSharp.Serialization;
using Shared.Enums.ELROTRA;


namespace Database.Model.Templates.System
{
    [IntroduceInterface(typeof(IGTAcadSystemEnvs))]
    [PSerializable]
    public class GTAcadSystemEnvsAspect : InstanceLevelAspect, IGTAcadSystemEnvs
    {
        [IntroduceMember]
        public int? DefaultLicBorrowDuration { get; set; }
        
        [IntroduceMember]
        public GTYesNo EnableStopBatches { get; set; } = GTYesNo.Inherit;

        /// <summary>
        /// Id and StandardSystemEnvs use OverrideOrIgnore, unlike the other properties, so a target
        /// that already has a member of that name does not make the weaving fail.
        /// </summary>
        [IntroduceMember(OverrideAction = MemberOverrideAction.OverrideOrIgnore)]
        public long Id { get; set; } = -1;

        [IntroduceMember]
        public string InstallDir { get; set; } = string.Empty;

        [IntroduceMember]
        public int? MaxLicBorrowDuration { get; set; }

        [IntroduceMember(OverrideAction = MemberOverrideAction.OverrideOrIgnore)]
        public IGTStandardSystemEnvs? StandardSystemEnvs { get; set; } = null;

        [IntroduceMember]
        public string StartupFolder { get; set; } = string.Empty;

        [IntroduceMember]
        public GTYesNo SyncBeforeProjectStart { get; set; } = GTYesNo.Inherit;

        [IntroduceMember]
        public long SystemEnvId { get; set; } = -1;

        [IntroduceMember]
        public string UserConfigDir { get; set; } = string.Empty;
        
        [IntroduceMember]
        public GTYesNo FilterLang { get; set; } = GTYesNo.Inherit;
        
        [IntroduceMember]
        public string Data { get; set; } = string.Empty;

        /// <summary>
        /// These defaults differ from the initializers. For example, EnableStopBatches goes from
        /// Inherit to No, FilterLang becomes Yes, and the borrow durations go from null to 4 and
        /// 14.
        /// </summary>
        public IGTAcadSystemEnvs SetToDefault()
        {
            DefaultLicBorrowDuration = 4;
            EnableStopBatches = GTYesNo.No;
            Id = -1;
            InstallDir = string.Empty;
            MaxLicBorrowDuration = 14;
            StandardSystemEnvs = null;
            StartupFolder = string.Empty;
            SyncBeforeProjectStart = GTYesNo.No;
            SystemEnvId = -1;
            UserConfigDir = string.Empty;
            FilterLang = GTYesNo.Yes;
            Data = string.Empty;
            return (IGTAcadSystemEnvs)this;
        }
    }
}
