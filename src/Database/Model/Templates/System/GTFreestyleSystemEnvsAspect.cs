/*
 * A PostSharp instance-level aspect that adds IGTFreestyleSystemEnvs to its target with only two
 * ids and the standard environment reference. SetToDefault writes back the same values the
 * initializers set, so a reset object matches a newly created one.
 */
using PostSharp.Aspects;
using PostSharp.Aspects.Advices;
using PostSharp.Extensibility;

using PostSharp.Serialization;


namespace Database.Model.Templates.System
{
    [IntroduceInterface(typeof(IGTFreestyleSystemEnvs))]
    [PSerializable]
    public class GTFreestyleSystemEnvsAspect : InstanceLevelAspect, IGTFreestyleSystemEnvs
    {
        [IntroduceMember(OverrideAction = MemberOverrideAction.OverrideOrIgnore)]
        public long Id { get; set; } = -1;

        [IntroduceMember(OverrideAction = MemberOverrideAction.OverrideOrIgnore)]
        public IGTStandardSystemEnvs? StandardSystemEnvs { get; set; } = null;

        [IntroduceMember]
        public long SystemEnvId { get; set; } = -1;

      
        public IGTFreestyleSystemEnvs SetToDefault()
        {
            Id = -1;
            StandardSystemEnvs = null;
            SystemEnvId = -1;
            return this;
        }
    }
}
