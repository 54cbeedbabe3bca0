/*
 * A PostSharp instance-level aspect that, once applied to a class, adds the IGTSwxProject
 * interface and the project settings below (names, folders, language, version, start command,
 * flags) to that class. Each introduced property is a plain auto-property that stores its value in
 * the aspect instance created for each target object.
 */
using App_SolidWorks.DApp.SolidWorks.Enums;
using PostSharp.Aspects;
using PostSharp.Aspects.Advices;
using PostSharp.Extensibility;
using PostSharp.Serialization;
using Shared.DApp;
using Shared.Enums.ELROTRA;
using System;


namespace Database.Model.Templates.System
{
    
    /// <summary>
    /// PostSharp builds aspect instances at compile time and needs them serializable to carry them
    /// into the woven assembly.
    /// </summary>
    [PSerializable]
    
    [IntroduceInterface(typeof(IGTSwxProject))]
    public class GTSwxProjectAspect : InstanceLevelAspect, IGTSwxProject, IJalleMexConfiguration, ICloneable
    {
        [IntroduceMember]
        public string Comment { get; set; }
        
        [IntroduceMember]
        public string DataDir { get; set; }
      
        [IntroduceMember]
        public string DisplayName { get; set; }
       
        [IntroduceMember]
        public string ExternStartCmd { get; set; }

        [IntroduceMember]
        public string ExternStartCmdArgs { get; set; }

        [IntroduceMember]
        public short? FilterLang { get; set; }

        [IntroduceMember]
        public string InstallDir { get; set; }

        /// <summary>
        /// OverrideOrIgnore keeps a target that already declares IsHidden (and likewise IsLocked,
        /// ProjectId, ProjectName) from failing the build. PostSharp's default action would report
        /// a conflict instead.
        /// </summary>
        [IntroduceMember(OverrideAction = MemberOverrideAction.OverrideOrIgnore)]
        public GTYesNo IsHidden { get; set; }

        [IntroduceMember(OverrideAction = MemberOverrideAction.OverrideOrIgnore)]
        public GTYesNo IsLocked { get; set; }

        [IntroduceMember]
        public GTSolidWorksLang Lang { get; set; }

        [IntroduceMember]
        public GTYesNo Pdm { get; set; }
     
        [IntroduceMember]
        public string ProjectDir { get; set; }

        [IntroduceMember(OverrideAction = MemberOverrideAction.OverrideOrIgnore)]
        public long ProjectId { get; set; }

        [IntroduceMember]
        public string ProjectImage { get; set; }

        [IntroduceMember(OverrideAction = MemberOverrideAction.OverrideOrIgnore)]
        public string ProjectName { get; set; }

        [IntroduceMember]
        public int SortPos { get; set; }

        [IntroduceMember]
        public string StartupFolder { get; set; }

        [IntroduceMember]
        public short? SyncBeforeProjectStart { get; set; }

        [IntroduceMember]
        public int? UseExternStart { get; set; }

        [IntroduceMember]
        public GTYesNo UseGroups { get; set; }

        [IntroduceMember]
        public GTSolidWorksVersion Version { get; set; }
       
        /// <summary>
        /// MemberwiseClone gives a shallow copy of the aspect, so reference-typed values are shared
        /// with the original.
        /// </summary>
        public object Clone() { 
            return this.MemberwiseClone(); 
        }       

    }
}
