/*
 * Supplies a set of project settings to each class this PostSharp instance-level aspect is applied
 * to. At build time PostSharp adds the IGTInvProject interface and these auto-properties to the
 * target. At run time each target instance gets its own aspect instance holding the values. The
 * properties only store values, with no checks and no defaults beyond those of their types.
 */
using PostSharp.Aspects;
using PostSharp.Aspects.Advices;
using App_Inventor.DApp.Inventor.Enums;
using System;

namespace Database.Model.Templates.System
{
    /// <summary>
    /// PostSharp serializes the aspect at build time and restores it at run time.
    /// IntroduceInterface makes each target implement IGTInvProject through the members introduced
    /// below.
    /// </summary>
    [PostSharp.Serialization.PSerializable]
    [IntroduceInterface(typeof(IGTInvProject))]
    public class GTInvProjectAspect : InstanceLevelAspect, IGTInvProject, Shared.DApp.IJalleMexConfiguration, ICloneable
    {
        [IntroduceMember()]
        public string Comment { get; set; }

        [IntroduceMember()]
        public string ContentCenterDir { get; set; }

        [IntroduceMember()]
        public string DataDir { get; set; }

        [IntroduceMember()]
        public string DisplayName { get; set; }

        [IntroduceMember()]
        public string ExternStartCmd { get; set; }

        [IntroduceMember()]
        public string ExternStartCmdArgs { get; set; }

        [IntroduceMember()]
        public short? FilterLang { get; set; }

        [IntroduceMember()]
        public string InstallDir { get; set; }

        /// <summary>
        /// With OverrideOrIgnore, a member the target class declares itself is kept and this one is
        /// skipped, while one inherited from a base class is overridden. The same applies to
        /// IsLocked, ProjectId and ProjectName.
        /// </summary>
        [IntroduceMember(OverrideAction = MemberOverrideAction.OverrideOrIgnore)]
        public Shared.Enums.ELROTRA.GTYesNo IsHidden { get; set; }

        [IntroduceMember(OverrideAction = MemberOverrideAction.OverrideOrIgnore)]
        public Shared.Enums.ELROTRA.GTYesNo IsLocked { get; set; }

        [IntroduceMember()]
        public App_Inventor.DApp.Inventor.Enums.GTInventorLang Lang { get; set; }

        [IntroduceMember()]
        public Shared.Enums.ELROTRA.GTYesNo Pdm { get; set; }

        [IntroduceMember()]
        public string ProjectDir { get; set; }

        [IntroduceMember(OverrideAction = MemberOverrideAction.OverrideOrIgnore)]
        public long ProjectId { get; set; }

        [IntroduceMember()]
        public string ProjectImage { get; set; }

        [IntroduceMember(OverrideAction = MemberOverrideAction.OverrideOrIgnore)]
        public string ProjectName { get; set; }

        [IntroduceMember()]
        public int SortPos { get; set; }

        [IntroduceMember()]
        public string StartupFolder { get; set; }

        [IntroduceMember()]
        public short? SyncBeforeProjectStart { get; set; }

        [IntroduceMember()]
        public int? UseExternStart { get; set; }

        [IntroduceMember()]
        public Shared.Enums.ELROTRA.GTYesNo UseGroups { get; set; }

        [IntroduceMember()]
        public Shared.Enums.ELROTRA.GTYesNo UseReadOnlyMode { get; set; }

        [IntroduceMember()]
        public App_Inventor.DApp.Inventor.Enums.GTInventorVersion Version { get; set; }

        /// <summary>
        /// MemberwiseClone makes a shallow copy of this aspect instance, so the string, enum and
        /// nullable values are carried over as they are.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
