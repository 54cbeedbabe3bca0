/*
 * Uses PostSharp to add the IGTAcadProject settings to each class the aspect is applied to. Each
 * property is given to that class as a public auto-property. Each target instance gets its own
 * aspect instance, which holds the values. A few properties yield to a member the target already
 * declares.
 */
using App_AutoCad.DApp.AutoCad.Enums;
using Shared.DApp;
using Shared.Enums.ELROTRA;
using System;

namespace Database.Model.Templates.System
{
    /// <summary>
    /// The interface is added to the target type, so callers can cast the target to IGTAcadProject
    /// and reach the introduced properties.
    /// </summary>
    [PostSharp.Aspects.Advices.IntroduceInterface(typeof(IGTAcadProject))]
    [PostSharp.Serialization.PSerializable]
    public class GTAcadProjectAspect : PostSharp.Aspects.InstanceLevelAspect, IGTAcadProject, IJalleMexConfiguration, ICloneable

    {
        /// <summary>
        /// With no OverrideAction, PostSharp's default fails the build if the target already has a
        /// member of the same name.
        /// </summary>
        [PostSharp.Aspects.Advices.IntroduceMember] public GTAutoCadAppId AppId { get; set; }
        [PostSharp.Aspects.Advices.IntroduceMember] public string       Comment          { get; set; }
        [PostSharp.Aspects.Advices.IntroduceMember] public string       DataDir          { get; set; }
        [PostSharp.Aspects.Advices.IntroduceMember] public string       DisplayName      { get; set; }
        [PostSharp.Aspects.Advices.IntroduceMember] public string       ExternStartCmd   { get; set; }
        [PostSharp.Aspects.Advices.IntroduceMember] public string       ExternStartCmdArgs   { get; set; }
        [PostSharp.Aspects.Advices.IntroduceMember] public string       InstallDir       { get; set; }
        /// <summary>
        /// OverrideOrIgnore lets the target keep its own IsHidden, IsLocked, ProjectId and
        /// ProjectName. PostSharp overrides an existing member where it can and otherwise skips it,
        /// rather than failing the build.
        /// </summary>
        [PostSharp.Aspects.Advices.IntroduceMember(OverrideAction = PostSharp.Aspects.Advices.MemberOverrideAction.OverrideOrIgnore)] public GTYesNo IsHidden { get; set; }
        [PostSharp.Aspects.Advices.IntroduceMember(OverrideAction = PostSharp.Aspects.Advices.MemberOverrideAction.OverrideOrIgnore)] public GTYesNo IsLocked { get; set; }
        [PostSharp.Aspects.Advices.IntroduceMember] public string       ProjectDir       { get; set; }
        [PostSharp.Aspects.Advices.IntroduceMember(OverrideAction = PostSharp.Aspects.Advices.MemberOverrideAction.OverrideOrIgnore)] public long ProjectId { get; set; }
        [PostSharp.Aspects.Advices.IntroduceMember] public string       ProjectImage     { get; set; }
        [PostSharp.Aspects.Advices.IntroduceMember(OverrideAction = PostSharp.Aspects.Advices.MemberOverrideAction.OverrideOrIgnore)] public string ProjectName { get; set; }
        [PostSharp.Aspects.Advices.IntroduceMember] public int     SortPos          { get; set; }
        [PostSharp.Aspects.Advices.IntroduceMember] public string StartupFolder { get; set; }
        [PostSharp.Aspects.Advices.IntroduceMember] public GTYesNo SyncBeforeProjectStart { get; set; }
        [PostSharp.Aspects.Advices.IntroduceMember] public int? UseExternStart             { get; set; }
        [PostSharp.Aspects.Advices.IntroduceMember] public GTYesNo UseGroups { get; set; }
        [PostSharp.Aspects.Advices.IntroduceMember] public GTAutoCadVersion       Version { get; set; }


        [PostSharp.Aspects.Internals.DebuggerAspectMethod(PostSharp.Aspects.Internals.DebuggerStepOverAspectBehavior.StepOut)]
        public object Clone()
        {
            // MemberwiseClone gives a shallow copy: the strings and values are copied field by
            // field into a new aspect instance.
            return MemberwiseClone();

        }
    }
}
