/*
 * Abstract base for CoCreate view models that adds one change-notifying property, LicenseList, on
 * top of GTGenericInfoViewModel. Every read and write goes through a per-instance
 * NotifyPropertyChangedAttribute object. The getter asks it for the value through AccessorBinding,
 * which wraps GetLicenseListCore in entry and exit calls. The setter brackets SetLicenseListCore,
 * whose storage property hands the new value to the aspect with FieldSetBinding. The aspect is
 * created and wired in InitializeNotifyAspect, again for each clone, and is told when construction
 * ends.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics;
using GARDENOR.Shared.DApp.Generic.ViewModel;
using PostSharp.Patterns.Model;
using GARDENOR.Shared.DApp.Generic;
using PostSharp.Aspects;
using PostSharp.Aspects.Advices;
using PostSharp.Aspects.Internals;
using PostSharp.Extensibility;
using PostSharp.Patterns.Utilities;
using PostSharp.Reflection;
using PostSharp.Serialization;

namespace GARDENOR.Shared.DApp.CoCreate.UI
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true, AttributeId = 8536712851340019215L, AttributePriority = 268435456)]
    [HasInheritedAttribute(new long[] {})]
    [HasOnInstanceConstructed]
    public abstract class GTGenericCoCreateViewModel : GTGenericInfoViewModel
    {
        // Looks like an ordinary property from outside, but the value is actually stored in
        // _licenseList.
        public GTCoCreateLicenseList LicenseList
        {
            [DebuggerTargetMethod(100665525)] get
            {
                try
                {
                    GTCoCreateLicenseList current, fetched, result;
                    try
                    {
                        // The value comes back through the out argument of OnPropertyGet instead
                        // of being read from the field here, so the aspect sees every read.
                        _notifyAspect.OnPropertyGet<GTCoCreateLicenseList>(
                            AccessorBinding.singleton, this, out fetched,
                            new DeclarationIdentifier(8536712847726608384L));
                        current = fetched;
                        result = current;
                    }
                    finally
                    {
                    }

                    return result;
                }
                finally
                {
                }
            }
            [DebuggerTargetMethod(100665526)] set
            {
                try
                {
                    // Entry and exit are paired through finally, so the exit call runs even when
                    // storing throws.
                    _notifyAspect.OnMethodEntry(null);
                    try
                    {
                        SetLicenseListCore(value);
                    }
                    finally
                    {
                        _notifyAspect.OnMethodExit(null);
                    }
                }
                finally
                {
                }
            }
        }

        // Wraps an empty body in the aspect's entry and exit calls without calling the base
        // implementation, so a setting change causes nothing more at this level.
        protected override void ChangeSetting(string propertyName)
        {
            _notifyAspect.OnMethodEntry(null);
            try
            {
            }
            finally
            {
                _notifyAspect.OnMethodExit(null);
            }
        }

        [DebuggerAspectGeneratedCode]
        protected override object QueryInterface(Type type)
        {
            // Interface queries are answered by the aspect, which gets base.QueryInterface as its
            // fallback in InitializeNotifyAspect.
            return _notifyAspect.QueryInterface(type);
        }

        // The core accessors are reached through AccessorBinding and the public setter, and pass
        // straight on to LicenseListStorage.
        [DebuggerSourceMethod(100665520)]
        private GTCoCreateLicenseList GetLicenseListCore()
        {
            return LicenseListStorage;
        }

        [DebuggerSourceMethod(100665521)]
        private void SetLicenseListCore(GTCoCreateLicenseList value)
        {
            LicenseListStorage = value;
        }

        [DebuggerAspectGeneratedCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private GTCoCreateLicenseList LicenseListStorage
        {
            [DebuggerAspectGeneratedCode]
            get
            {
                try
                {
                    // Reads the field directly; only writes go through the aspect.
                    GTCoCreateLicenseList licenseList = _licenseList;
                    return licenseList;
                }
                finally
                {
                }
            }
            [DebuggerAspectGeneratedCode]
            set
            {
                try
                {
                    try
                    {
                        GTCoCreateLicenseList newValue = value;
                        // The field is not assigned here. OnFieldSet receives the value along with
                        // FieldSetBinding, whose SetValue is the code that writes _licenseList.
                        _notifyAspect.OnFieldSet<GTCoCreateLicenseList>(FieldSetBinding.singleton,
                            this, newValue, new DeclarationIdentifier(8536712847726608384L));
                    }
                    finally
                    {
                    }
                }
                finally
                {
                }
            }
        }

        // Backing field for LicenseList, which the binding classes reach directly.
        private GTCoCreateLicenseList _licenseList;

        [DebuggerAspectGeneratedCode]
        protected override void InitializeAspects()
        {
            // Base aspects first, then this level's; OnInstanceConstructed uses the same order.
            base.InitializeAspects();
            InitializeNotifyAspect(AspectInitializationReason.Manual);
            return;
        }

        [DebuggerAspectGeneratedCode]
        private void InitializeNotifyAspect(AspectInitializationReason reason)
        {
            // Callbacks and both binding collections are assigned before RuntimeInitializeInstance
            // and InitializeAspectInstance run, and the reason (Manual or Clone) reaches the
            // aspect only in the last call.
            _notifyAspect = (NotifyPropertyChangedAttribute)PostSharp.ImplementationDetails.ViewModelAspects.GenericCoCreateViewModelNotifyHost.GenericCoCreateViewModelNotifyAspect
                .CreateInstance(new AdviceArgs(this));
            // QueryInterface here is this class's override, while BaseQueryInterface keeps the
            // base class version, so the aspect can answer first and then fall back.
            _notifyAspect.QueryInterfaceMethod = QueryInterface;
            _notifyAspect.OnPropertyChangingMethod = OnPropertyChanging;
            _notifyAspect.BaseQueryInterface = base.QueryInterface;
            _notifyAspect.OnPropertyChangedMethod = OnPropertyChanged;
            _notifyAspect.OnChildPropertyChangedMethod = OnChildPropertyChanged;
            _notifyAspect.OnChildPropertyChangingMethod = OnChildPropertyChanging;
            _notifyAspect.OnPropertyChangedMethodOriginal = OnPropertyChanged;
            _notifyAspect.LocationBindings = new LocationBindingCollection();
            _notifyAspect.PropertyLocationBindings = new LocationBindingCollection();
            // The field binding and the LicenseList property binding are the only locations
            // registered with this aspect.
            _notifyAspect.LocationBindings.Add(FieldValueBinding.singleton);
            _notifyAspect.PropertyLocationBindings.Add(LicenseListBinding.singleton);
            _notifyAspect.RuntimeInitializeInstance();
            _notifyAspect.InitializeAspectInstance(reason);
        }

        [NonSerialized]
        private NotifyPropertyChangedAttribute _notifyAspect;

        [DebuggerAspectGeneratedCode]
        protected override object MemberwiseClone()
        {
            // Without this the copy would share _notifyAspect with the original, so the clone gets
            // a fresh aspect wired to itself and OnCloned is then given the original's aspect.
            GTGenericCoCreateViewModel clone = (GTGenericCoCreateViewModel)base.MemberwiseClone();
            clone.InitializeNotifyAspect(AspectInitializationReason.Clone);
            clone._notifyAspect.OnCloned(_notifyAspect);
            return clone;
        }

        [DebuggerAspectGeneratedCode]
        protected override void OnInstanceConstructed()
        {
            base.OnInstanceConstructed();
            // Tells the aspect that construction is finished, after the base class has done its
            // own step.
            _notifyAspect.OnInstanceConstructed();
            return;
        }

        // Initializes the shared notify host once, before any instance or static member of this
        // type is used.
        [DebuggerAspectGeneratedCode]
        static GTGenericCoCreateViewModel() => PostSharp.ImplementationDetails.ViewModelAspects.GenericCoCreateViewModelNotifyHost.Initialize();

        [DebuggerAspectGeneratedCode]
        private sealed class LicenseListBinding : LocationBinding<GTCoCreateLicenseList>
        {
            private LicenseListBinding()
            {
            }

            static LicenseListBinding()
            {
                // The location info is looked up once by reflection from the get_LicenseList and
                // set_LicenseList accessor methods.
                locationInfo = ReflectionHelper.GetLocation(typeof(GTGenericCoCreateViewModel),
                    typeof(GTGenericCoCreateViewModel).GetMethod("get_LicenseList", new Type[] { }),
                    typeof(GTGenericCoCreateViewModel).GetMethod("set_LicenseList",
                        new Type[] { typeof(GTCoCreateLicenseList) }));
                singleton = new LicenseListBinding();
            }

            public override DeclarationIdentifier DeclarationIdentifier
            {
                // All four bindings return this identifier, the same one the getter and the field
                // setter pass, so the aspect treats them as one location.
                get => new DeclarationIdentifier(8536712847726608384L);
            }

            public override LocationInfo LocationInfo
            {
                get => locationInfo;
            }

            public override GTCoCreateLicenseList GetValue(ref object instance, Arguments index, object aspectArgs) =>
                ((GTGenericCoCreateViewModel)instance).LicenseList;

            public override void SetValue(ref object instance, Arguments index, GTCoCreateLicenseList value,
                object aspectArgs) => ((GTGenericCoCreateViewModel)instance).LicenseList = value;

            public static LicenseListBinding singleton;

            private static LocationInfo locationInfo;
        }

        [DebuggerAspectGeneratedCode]
        private sealed class FieldValueBinding : LocationBinding<GTCoCreateLicenseList>
        {
            private FieldValueBinding()
            {
            }

            public override DeclarationIdentifier DeclarationIdentifier
            {
                get => new DeclarationIdentifier(8536712847726608384L);
            }

            public override LocationInfo LocationInfo
            {
                get => locationInfo;
            }

            public override GTCoCreateLicenseList GetValue(ref object instance, Arguments index, object aspectArgs) =>
                ((GTGenericCoCreateViewModel)instance)._licenseList;

            public override void SetValue(ref object instance, Arguments index, GTCoCreateLicenseList value,
                object aspectArgs) => ((GTGenericCoCreateViewModel)instance)._licenseList = value;

            public static FieldValueBinding singleton;

            private static LocationInfo locationInfo;
        }

        [DebuggerAspectGeneratedCode]
        private sealed class AccessorBinding : LocationBinding<GTCoCreateLicenseList>
        {
            private AccessorBinding()
            {
            }

            static AccessorBinding()
            {
                locationInfo = ReflectionHelper.GetLocation(typeof(GTGenericCoCreateViewModel),
                    typeof(GTGenericCoCreateViewModel).GetMethod("get_LicenseList", new Type[] { }),
                    typeof(GTGenericCoCreateViewModel).GetMethod("set_LicenseList",
                        new Type[] { typeof(GTCoCreateLicenseList) }));
                singleton = new AccessorBinding();
            }

            public override DeclarationIdentifier DeclarationIdentifier
            {
                get => new DeclarationIdentifier(8536712847726608384L);
            }

            public override LocationInfo LocationInfo
            {
                get => locationInfo;
            }

            public override GTCoCreateLicenseList GetValue(ref object instance, Arguments index, object aspectArgs)
            {
                ((GTGenericCoCreateViewModel)instance)._notifyAspect.OnMethodEntry(null);
                try
                {
                    // Calls the core accessor, not the public getter, which would go back through
                    // OnPropertyGet.
                    return ((GTGenericCoCreateViewModel)instance).GetLicenseListCore();
                }
                finally
                {
                    ((GTGenericCoCreateViewModel)instance)._notifyAspect.OnMethodExit(null);
                }
            }

            public override void SetValue(ref object instance, Arguments index, GTCoCreateLicenseList value,
                object aspectArgs)
            {
                ((GTGenericCoCreateViewModel)instance)._notifyAspect.OnMethodEntry(null);
                try
                {
                    ((GTGenericCoCreateViewModel)instance).SetLicenseListCore(value);
                }
                finally
                {
                    ((GTGenericCoCreateViewModel)instance)._notifyAspect.OnMethodExit(null);
                }
            }

            public static AccessorBinding singleton;

            private static LocationInfo locationInfo;
        }

        [DebuggerAspectGeneratedCode]
        private sealed class FieldSetBinding : LocationBinding<GTCoCreateLicenseList>
        {
            private FieldSetBinding()
            {
            }

            public override DeclarationIdentifier DeclarationIdentifier
            {
                get => new DeclarationIdentifier(8536712847726608384L);
            }

            public override LocationInfo LocationInfo
            {
                get => locationInfo;
            }

            public override GTCoCreateLicenseList GetValue(ref object instance, Arguments index, object aspectArgs) =>
                ((GTGenericCoCreateViewModel)instance)._licenseList;

            public override void SetValue(ref object instance, Arguments index, GTCoCreateLicenseList value,
                object aspectArgs) => ((GTGenericCoCreateViewModel)instance)._licenseList = value;

            public static FieldSetBinding singleton;

            private static LocationInfo locationInfo;
        }
    }
}
