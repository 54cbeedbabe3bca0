using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace GARDENOR.Core.DApp.AutoCad
{
    public class GTAutoCadLt2022Definition : GTGenericAutoCadAppDefinition, IEquatable<GTAutoCadLt2022Definition>
    {
        private const string ProductCode = "5";
        private const string RegistryVersion = "R28";
        public GTAutoCadLt2022Definition() : base(new GTAutoCadLtStrategy(RegistryVersion, ProductCode), App_AutoCad.DApp.AutoCad.Enums.GTAutoCadAppId.AutoCadLt)
        {
            this.Release = "2022";
        }

        [GeneratedCode("Equals.Fody", "4.0.2.0")]
        [DebuggerNonUserCode]
        static bool EqualsInternal(GTAutoCadLt2022Definition left, GTAutoCadLt2022Definition right)
        {
            if (left.AppId != right.AppId) return false;
            if (!object.Equals(left.Exe, right.Exe)) return false;
            if (!object.Equals(left.InstallPath, right.InstallPath)) return false;
            if (!object.Equals(left.Strategy, right.Strategy)) return false;
            if (!object.Equals(left.AutoGroup, right.AutoGroup)) return false;
            if (!object.Equals(left.Name, right.Name)) return false;
            if (!object.Equals(left.Release, right.Release)) return false;
            if (!object.Equals(left.SoftwareType, right.SoftwareType)) return false;
            if (!object.Equals(left.Version, right.Version)) return false;
            return true;
        }

        [GeneratedCode("Equals.Fody", "4.0.2.0")]
        [DebuggerNonUserCode]
        public virtual bool Equals(GTAutoCadLt2022Definition other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return EqualsInternal(this, other);
        }

        [GeneratedCode("Equals.Fody", "4.0.2.0")]
        [DebuggerNonUserCode]
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            return GetType() == obj.GetType() && EqualsInternal(this, (GTAutoCadLt2022Definition)obj);
        }

        [GeneratedCode("Equals.Fody", "4.0.2.0")]
        [DebuggerNonUserCode]
        public override int GetHashCode()
        {
            unchecked
            {
                var hash = 0;
                hash = hash * 397 ^ AppId.GetHashCode();
                hash = hash * 397 ^ (Exe == null ? 0 : Exe.GetHashCode());
                hash = hash * 397 ^ (InstallPath == null ? 0 : InstallPath.GetHashCode());
                hash = hash * 397 ^ (Strategy == null ? 0 : Strategy.GetHashCode());
                hash = hash * 397 ^ (AutoGroup == null ? 0 : AutoGroup.GetHashCode());
                hash = hash * 397 ^ (Name == null ? 0 : Name.GetHashCode());
                hash = hash * 397 ^ (Release == null ? 0 : Release.GetHashCode());
                hash = hash * 397 ^ (SoftwareType == null ? 0 : SoftwareType.GetHashCode());
                hash = hash * 397 ^ (Version == null ? 0 : Version.GetHashCode());
                return hash;
            }
        }
    }
}
