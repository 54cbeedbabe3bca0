/*
 * EF entity for freestyle system settings whose properties keep no state of their own. Every
 * public and explicit-interface member forwards to a per-instance GTFreestyleSystemEnvsAspect held
 * in a non-serialized field. The constructor, InitializeAspects and MemberwiseClone each create
 * that aspect with the entity as advice argument and run its runtime initialization, so the aspect
 * must exist before any property is used. Equality and the hash code use only Id.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics;
using Database.Model.Templates.System;
using PostSharp.Patterns.Model;
using PostSharp.Aspects;
using PostSharp.Aspects.Advices;
using PostSharp.Aspects.Internals;
using PostSharp.Serialization;

namespace Database.Model
{
    public sealed class GTTblFreeStyleSystemEnvs : Database.Model.Templates.System.IGTFreestyleSystemEnvs
    {
        /// <summary>
        /// Primary key; reads and writes go to the aspect, not straight to idValue.
        /// </summary>
        [Key]
        public long Id
        {
            [DebuggerTargetMethod(100665607)] get { return this.aspect.Id; }
            [DebuggerTargetMethod(100665608)] set { this.aspect.Id = value; }
        }

        /// <summary>
        /// Within this class, read and written only by GetIdCore and SetIdCore.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private long idValue;

        /// <summary>
        /// Any object that implements IGTStandardSystemEnvs and has the same Id counts as equal,
        /// whatever its concrete type; null or other objects give false.
        /// </summary>
        public override bool Equals(object obj)
        {
            Database.Model.Templates.System.IGTStandardSystemEnvs item = obj as Database.Model.Templates.System.IGTStandardSystemEnvs;
            if (item == null) return false;
            else return this.Id == item.Id;
        }

        public override int GetHashCode()
        {
            // Agrees with Equals, which also looks only at Id; changing Id after the entity is put
            // in a hash set or dictionary changes its hash.
            return this.Id.GetHashCode();
        }

        public GTTblFreeStyleSystemEnvs()
        {
            // The holder's shared aspect is stored first, and InitializeAspect then replaces the
            // field with the object CreateInstance returns for this entity.
            if (this.aspect == null) this.aspect = PostSharp.ImplementationDetails.ViewModelAspects.FreestyleSystemEnvsAspectHolder.FreestyleSystemEnvsAspect;
            this.InitializeAspect(AspectInitializationReason.Constructor);
        }

        [DebuggerAspectGeneratedCode]
        public Database.Model.Templates.System.IGTStandardSystemEnvs StandardSystemEnvs
        {
            [DebuggerAspectGeneratedCode]
            get
            {
                return this.aspect.StandardSystemEnvs;
            }

            [DebuggerAspectGeneratedCode]
            set
            {
                this.aspect.StandardSystemEnvs = value;
            }
        }

        /// <summary>
        /// Kept out of serialization by the marker; every property needs it to be set.
        /// </summary>
        [NonSerialized]
        private Database.Model.Templates.System.GTFreestyleSystemEnvsAspect aspect;

        [DebuggerSourceMethod(100665598)]
        private long GetIdCore()
        {
            return this.idValue;
        }

        [DebuggerSourceMethod(100665599)]
        private void SetIdCore(long value)
        {
            this.idValue = value;
        }

        [DebuggerAspectGeneratedCode]
        public long SystemEnvId
        {
            [DebuggerAspectGeneratedCode]
            get
            {
                return this.aspect.SystemEnvId;
            }

            [DebuggerAspectGeneratedCode]
            set
            {
                this.aspect.SystemEnvId = value;
            }
        }

        /// <summary>
        /// Explicit interface members cast the aspect to the same interface, so callers that use
        /// the interface reach the aspect's implementation of it.
        /// </summary>
        Database.Model.Templates.System.IGTStandardSystemEnvs Database.Model.Templates.System.IGTHasStandardSystemEnvs.StandardSystemEnvs
        {
            [DebuggerAspectGeneratedCode]
            get => ((Database.Model.Templates.System.IGTHasStandardSystemEnvs)this.aspect).StandardSystemEnvs;
            [DebuggerAspectGeneratedCode]
            set => ((Database.Model.Templates.System.IGTHasStandardSystemEnvs)this.aspect).StandardSystemEnvs = value;
        }

        long Database.Model.Templates.System.IGTHasStandardSystemEnvs.SystemEnvId
        {
            [DebuggerAspectGeneratedCode]
            get => ((Database.Model.Templates.System.IGTHasStandardSystemEnvs)this.aspect).SystemEnvId;
            [DebuggerAspectGeneratedCode]
            set => ((Database.Model.Templates.System.IGTHasStandardSystemEnvs)this.aspect).SystemEnvId = value;
        }

        /// <summary>
        /// Resetting to defaults is left wholly to the aspect, and its return value is passed
        /// through.
        /// </summary>
        [DebuggerAspectGeneratedCode]
        Database.Model.Templates.System.IGTFreestyleSystemEnvs Database.Model.Templates.System.IGTHasDefaults<Database.Model.Templates.System.IGTFreestyleSystemEnvs>.SetToDefault() => ((Database.Model.Templates.System.IGTHasDefaults<Database.Model.Templates.System.IGTFreestyleSystemEnvs>)this.aspect).SetToDefault();

        long Database.Model.Templates.System.IGTHasIdentifier.Id
        {
            [DebuggerAspectGeneratedCode]
            get => ((Database.Model.Templates.System.IGTHasIdentifier)this.aspect).Id;
            [DebuggerAspectGeneratedCode]
            set => ((Database.Model.Templates.System.IGTHasIdentifier)this.aspect).Id = value;
        }

        /// <summary>
        /// Replaces the current aspect with a new one, for callers that must rebuild it by hand.
        /// </summary>
        [DebuggerAspectGeneratedCode]
        protected void InitializeAspects()
        {
            this.InitializeAspect(AspectInitializationReason.Manual);
            return;
        }

        [DebuggerAspectGeneratedCode]
        private void InitializeAspect(AspectInitializationReason reason)
        {
            this.aspect = (Database.Model.Templates.System.GTFreestyleSystemEnvsAspect)PostSharp.ImplementationDetails.ViewModelAspects.FreestyleSystemEnvsAspectHolder.FreestyleSystemEnvsAspect.CreateInstance(new AdviceArgs(this));
            this.aspect.RuntimeInitializeInstance();
        }

        /// <summary>
        /// A plain memberwise copy would share the aspect reference with the original, so the clone
        /// gets its own aspect, and OnCloned then receives the source's aspect.
        /// </summary>
        [DebuggerAspectGeneratedCode]
        protected object MemberwiseClone()
        {
            GTTblFreeStyleSystemEnvs clone = (GTTblFreeStyleSystemEnvs)base.MemberwiseClone();
            clone.InitializeAspect(AspectInitializationReason.Clone);
            clone.aspect.OnCloned(this.aspect);
            return clone;
        }
    }
}
