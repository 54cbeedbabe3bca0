// Stand-in for PostSharp, a commercial aspect weaver that no registry here serves.
// It holds only the types and members that GARDENOR names, so that its sources compile;
// it weaves nothing. What the weaving did is written in the project itself (see README).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace PostSharp.Extensibility
{
    /// <summary>Base of the multicast attributes below.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public abstract class MulticastAttribute : Attribute
    {
    }
}

namespace PostSharp.Aspects
{
    public enum AspectInitializationReason
    {
        Constructor,
        Manual,
        Clone,
        Deserialize
    }

    public interface IAspect
    {
    }

    public interface ICloneAwareAspect
    {
    }

    public interface IAspectProvider
    {
        IEnumerable<AspectInstance> ProvideAspects(object targetElement);
    }

    /// <summary>Arguments handed to an aspect that is created for one instance.</summary>
    public class AdviceArgs
    {
        public AdviceArgs(object instance)
        {
        }
    }

    /// <summary>Argument list of a location binding.</summary>
    public class Arguments
    {
    }

    /// <summary>An aspect bound to a code element.</summary>
    public class AspectInstance
    {
        public AspectInstance(object targetElement, IAspect aspect)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface, AllowMultiple = true, Inherited = true)]
    public abstract class TypeLevelAspect : Extensibility.MulticastAttribute, IAspect
    {
    }

    /// <summary>
    /// An aspect that lives beside each instance of its target. CreateInstance gives each target
    /// its own copy; the hooks that the weaver called do nothing here.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true, Inherited = true)]
    public abstract class InstanceLevelAspect : TypeLevelAspect, ICloneAwareAspect
    {
        public virtual object CreateInstance(AdviceArgs adviceArgs) => MemberwiseClone();

        public virtual void RuntimeInitializeInstance()
        {
        }

        public virtual void OnCloned(ICloneAwareAspect source)
        {
        }
    }

    /// <summary>Adds a custom attribute, built from an ObjectConstruction, to a target.</summary>
    public sealed class CustomAttributeIntroductionAspect : IAspect
    {
        public CustomAttributeIntroductionAspect(Reflection.ObjectConstruction attribute)
        {
        }
    }
}

namespace PostSharp.Aspects.Advices
{
    public enum MemberOverrideAction
    {
        Default,
        Fail,
        Ignore,
        OverrideOrFail,
        OverrideOrIgnore
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntroduceInterfaceAttribute : Attribute
    {
        public IntroduceInterfaceAttribute(Type interfaceType)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Event)]
    public sealed class IntroduceMemberAttribute : Attribute
    {
        public MemberOverrideAction OverrideAction { get; set; }
    }
}

namespace PostSharp.Aspects.Internals
{
    public enum DebuggerStepOverAspectBehavior
    {
        Default,
        StepOut
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class DebuggerAspectMethodAttribute : Attribute
    {
        public DebuggerAspectMethodAttribute(DebuggerStepOverAspectBehavior behavior)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class DebuggerAspectGeneratedCodeAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class DebuggerTargetMethodAttribute : Attribute
    {
        public DebuggerTargetMethodAttribute(int token)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class DebuggerSourceMethodAttribute : Attribute
    {
        public DebuggerSourceMethodAttribute(int token)
        {
        }
    }
}

namespace PostSharp.Reflection
{
    /// <summary>How to build an object: the data of a custom attribute.</summary>
    public sealed class ObjectConstruction
    {
        public ObjectConstruction(CustomAttributeData attributeData)
        {
        }
    }
}

namespace PostSharp.Serialization
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public sealed class PSerializableAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public sealed class SerializerAttribute : Attribute
    {
        public SerializerAttribute(Type serializerType)
        {
        }
    }

    public sealed class PortableFormatterConstructorContext
    {
    }

    public interface IArgumentsWriter
    {
        void SetValue(string name, object value, string scope = null);
    }

    public interface IArgumentsReader
    {
        T GetValue<T>(string name, string scope = null);
    }

    public abstract class ReferenceTypeSerializer
    {
        public abstract object CreateInstance(Type type, IArgumentsReader constructorArguments);
        public abstract void SerializeObject(object obj, IArgumentsWriter constructorArguments, IArgumentsWriter initializationArguments);
        public abstract void DeserializeFields(object obj, IArgumentsReader initializationArguments);
    }
}

namespace PostSharp.Patterns.Model
{
    /// <summary>The weaver raised PropertyChanged for the auto-properties of a class that has it.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, Inherited = true)]
    public class NotifyPropertyChangedAttribute : Aspects.InstanceLevelAspect
    {
        public bool ExcludeExplicitProperties { get; set; }
        public bool PreventFalsePositives { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Class)]
    public sealed class IgnoreAutoChangeNotificationAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class SafeForDependencyAnalysisAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Event)]
    public sealed class WeakEventAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Class)]
    public sealed class NotifyPropertyChangedIgnoreAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public sealed class DependsOnAttribute : Attribute
    {
        public DependsOnAttribute(params string[] dependencies)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class SilentChangeAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class HasInheritedAttribute : Attribute
    {
    }
}

namespace PostSharp.Patterns.Threading
{
    /// <summary>The weaver ran the method on the UI thread.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class DispatchedAttribute : Attribute
    {
    }

    /// <summary>The weaver ran the method on a background thread.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class BackgroundAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DispatcherObjectAttribute : Attribute
    {
    }
}

namespace PostSharp.Patterns.Contracts
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter)]
    public sealed class RequiredAttribute : Attribute
    {
    }
}
