/*
 * Database entity for rows of TblSYSTEMACAD that stores none of its own property values: every
 * public and explicit interface member reads and writes through a per-instance PostSharp aspect
 * held in the aspect field. The constructor sets up that aspect before any property can be used.
 * Identity for Equals and GetHashCode comes only from Id. MemberwiseClone re-creates the aspect so
 * that a clone gets one of its own.
 */
using Database.Model.Templates.System;
using PostSharp.Aspects;
using PostSharp.Aspects.Advices;
using PostSharp.ImplementationDetails.ViewModelAspects;
using Shared.Enums.ELROTRA;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Shared.DB.Model
{
    [Table("TblSYSTEMACAD")]
    public sealed class GTTblAcadSystemEnv : IGTAcadSystemEnvs
    {
        #region Constructors

        /// <summary>
        /// If the field is null it first takes the shared holder aspect, then InitializeAspects
        /// overwrites it with the result of CreateInstance for this object.
        /// </summary>
        public GTTblAcadSystemEnv()
        {
            if (aspect == null) aspect = AcadSystemEnvsAspectHolder.AcadSystemEnvsAspect;
            InitializeAspects(AspectInitializationReason.Constructor);
        }

        #endregion Constructors

        /// <summary>
        /// All property state lives in this object, so any accessor throws a NullReferenceException
        /// if it is null. NonSerialized makes formatter-based serialization skip it.
        /// </summary>
        [NonSerialized]
        private GTAcadSystemEnvsAspect aspect;

        #region Public Members

        public string StartupFolder
        {
            get => aspect.StartupFolder;
            set => aspect.StartupFolder = value;
        }

        public IGTStandardSystemEnvs StandardSystemEnvs
        {
            get => aspect.StandardSystemEnvs;
            set => aspect.StandardSystemEnvs = value;
        }

        public int? MaxLicBorrowDuration
        {
            get => aspect.MaxLicBorrowDuration;
            set => aspect.MaxLicBorrowDuration = value;
        }

        public string UserConfigDir
        {
            get => aspect.UserConfigDir;
            set => aspect.UserConfigDir = value;
        }

        public long SystemEnvId
        {
            get => aspect.SystemEnvId;
            set => aspect.SystemEnvId = value;
        }

        public GTYesNo SyncBeforeProjectStart
        {
            get => aspect.SyncBeforeProjectStart;
            set => aspect.SyncBeforeProjectStart = value;
        }

        public string InstallDir
        {
            get => aspect.InstallDir;
            set => aspect.InstallDir = value;
        }

        public int? DefaultLicBorrowDuration
        {
            get => aspect.DefaultLicBorrowDuration;
            set => aspect.DefaultLicBorrowDuration = value;
        }

        public string Data
        {
            get => aspect.Data;
            set => aspect.Data = value;
        }

        public GTYesNo EnableStopBatches
        {
            get => aspect.EnableStopBatches;
            set => aspect.EnableStopBatches = value;
        }

        public GTYesNo FilterLang
        {
            get => aspect.FilterLang;
            set => aspect.FilterLang = value;
        }

        /// <summary>
        /// Besides marking the primary key, Id is the only input to Equals and GetHashCode.
        /// </summary>
        [Key]
        public long Id
        {
            get => this.aspect.Id;
            set => this.aspect.Id = value;
        }

        #endregion Public Members

        #region Methods

        /// <summary>
        /// Accepts any IGTAcadSystemEnvs implementation, not just this class. Two objects both with
        /// Id 5 are equal even if every other property differs.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is IGTAcadSystemEnvs other &&
                   Id == other.Id;
        }

        /// <summary>
        /// Hashes the same single field Equals compares, so equal objects always share a hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Id.GetHashCode();
        }

        /// <summary>
        /// Lets derived or reflective code rebuild the aspect, which discards the current aspect
        /// and the values held in it.
        /// </summary>
        protected void InitializeAspects()
        {
            InitializeAspects(AspectInitializationReason.Manual);
        }

        /// <summary>
        /// Builds a fresh aspect whose AdviceArgs points at this instance, then runs its runtime
        /// initialization before any accessor can reach it.
        /// </summary>
        private void InitializeAspects(AspectInitializationReason reason)
        {
            aspect = (GTAcadSystemEnvsAspect)AcadSystemEnvsAspectHolder.AcadSystemEnvsAspect.CreateInstance(new AdviceArgs(this));
            aspect.RuntimeInitializeInstance();
        }

        /// <summary>
        /// Hides object.MemberwiseClone rather than overriding it, so only calls made through this
        /// type reach this version.
        /// </summary>
        protected new object MemberwiseClone()
        {
            // The shallow copy still points at the original's aspect, so at this step the clone
            // and the original share one set of property values.
            GTTblAcadSystemEnv clone = (GTTblAcadSystemEnv)base.MemberwiseClone();
            // Gives the clone its own aspect and then passes the original's aspect to its
            // OnCloned, so later writes to the clone stay off the original.
            clone.InitializeAspects(AspectInitializationReason.Clone);
            clone.aspect.OnCloned((ICloneAwareAspect)aspect);
            return clone;
        }

        #endregion Methods

        #region InterfaceImplementation

        /// <summary>
        /// Each explicit member casts the aspect to the interface, so the aspect's own interface
        /// implementation runs rather than the public properties above.
        /// </summary>
        string IGTAcadSystemEnvs.Data { get => ((IGTAcadSystemEnvs)this.aspect).Data; set => ((IGTAcadSystemEnvs)this.aspect).Data = value; }
        int? IGTAcadSystemEnvs.DefaultLicBorrowDuration { get => ((IGTAcadSystemEnvs)this.aspect).DefaultLicBorrowDuration; set => ((IGTAcadSystemEnvs)this.aspect).DefaultLicBorrowDuration = value; }
        GTYesNo IGTAcadSystemEnvs.EnableStopBatches { get => ((IGTAcadSystemEnvs)this.aspect).EnableStopBatches; set => ((IGTAcadSystemEnvs)this.aspect).EnableStopBatches = value; }
        GTYesNo IGTAcadSystemEnvs.FilterLang { get => ((IGTAcadSystemEnvs)this.aspect).FilterLang; set => ((IGTAcadSystemEnvs)this.aspect).FilterLang = value; }
        string IGTAcadSystemEnvs.InstallDir { get => ((IGTAcadSystemEnvs)this.aspect).InstallDir; set => ((IGTAcadSystemEnvs)this.aspect).InstallDir = value; }
        int? IGTAcadSystemEnvs.MaxLicBorrowDuration { get => ((IGTAcadSystemEnvs)this.aspect).MaxLicBorrowDuration; set => ((IGTAcadSystemEnvs)this.aspect).MaxLicBorrowDuration = value; }
        string IGTAcadSystemEnvs.StartupFolder { get => ((IGTAcadSystemEnvs)this.aspect).StartupFolder; set => ((IGTAcadSystemEnvs)this.aspect).StartupFolder = value; }
        GTYesNo IGTAcadSystemEnvs.SyncBeforeProjectStart { get => ((IGTAcadSystemEnvs)this.aspect).SyncBeforeProjectStart; set => ((IGTAcadSystemEnvs)this.aspect).SyncBeforeProjectStart = value; }
        string IGTAcadSystemEnvs.UserConfigDir { get => ((IGTAcadSystemEnvs)this.aspect).UserConfigDir; set => ((IGTAcadSystemEnvs)this.aspect).UserConfigDir = value; }
        IGTStandardSystemEnvs IGTHasStandardSystemEnvs.StandardSystemEnvs { get => ((IGTHasStandardSystemEnvs)this.aspect).StandardSystemEnvs; set => ((IGTHasStandardSystemEnvs)this.aspect).StandardSystemEnvs = value; }
        long IGTHasStandardSystemEnvs.SystemEnvId { get => ((IGTHasStandardSystemEnvs)this.aspect).SystemEnvId; set => ((IGTHasStandardSystemEnvs)this.aspect).SystemEnvId = value; }
        /// <summary>
        /// Returns whatever the aspect returns, which need not be this entity.
        /// </summary>
        IGTAcadSystemEnvs IGTHasDefaults<IGTAcadSystemEnvs>.SetToDefault() => ((IGTHasDefaults<IGTAcadSystemEnvs>)this.aspect).SetToDefault();
        long IGTHasIdentifier.Id { get => ((IGTHasIdentifier)this.aspect).Id; set => ((IGTHasIdentifier)this.aspect).Id = value; }

        #endregion InterfaceImplementation
    }
}
