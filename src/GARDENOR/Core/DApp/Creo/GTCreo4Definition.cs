using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using Api.DApp.Creo;
using Api.Enums.ELROTRA;

// ReSharper disable RedundantOverride
namespace GARDENOR.Core.DApp.Creo
{
    /// <summary>
    /// Represents simple version of Creo 4 with all of her product lines.
    /// </summary>
    internal class GTCreo4Definition : GTGenericCreoAppDefinition, IEquatable<GTCreo4Definition>
    {
        #region Details

        private const int ReleaseNumber = 32;
        private const string ReleaseString = "4.0";

        public override string BorrowBat => "ptcborrow.bat";

        public override string LicVersion => "35.0";

        public GTCreo4Definition(GTCreoAppId appId) : base(new GTCreoOldStrategy(), appId, ReleaseString, ReleaseNumber)
        {
        }

        public override bool IsHigherThan(string lowest)
        {
            return Strategy.GetComparableVersion() >= Strategy.ConvertToComparableVersion(lowest);
        }

        public override bool IsLowerThan(string highest)
        {
            return Strategy.GetComparableVersion() <= Strategy.ConvertToComparableVersion(highest);
        }

        #region Equals
        
        [GeneratedCode("Equals.Fody", "4.0.2.0"), DebuggerNonUserCode]
        private static bool EqualsInternal(GTCreo4Definition left, GTCreo4Definition right)
        {
            if (!Equals(left.BorrowBat, right.BorrowBat)) return false;
            if (!Equals(left.LicVersion, right.LicVersion)) return false;
            if (left.AppId != right.AppId) return false;
            if (!Equals(left.CommonFilesLocation, right.CommonFilesLocation)) return false;
            if (left.ComparableVersion != right.ComparableVersion) return false;
            if (!Equals(left.Datecode, right.Datecode)) return false;
            if (!Equals(left.DisplayName, right.DisplayName)) return false;
            if (!Equals(left.Exe, right.Exe)) return false;
            if (!Equals(left.InstallDir, right.InstallDir)) return false;
            if (!Equals(left.InstallLocation, right.InstallLocation)) return false;
            if (!Equals(left.InstallSource, right.InstallSource)) return false;
            if (!Equals(left.InstallTime, right.InstallTime)) return false;
            if (!Equals(left.LicenseKey, right.LicenseKey)) return false;
            if (!Equals(left.QualityAgentOptIn, right.QualityAgentOptIn)) return false;
            if (!Equals(left.RegUse1To250, right.RegUse1To250)) return false;
            if (!Equals(left.Shipcode, right.Shipcode)) return false;
            if (!Equals(left.Strategy, right.Strategy)) return false;
            if (!Equals(left.AutoGroup, right.AutoGroup)) return false;
            if (!Equals(left.Name, right.Name)) return false;
            if (!Equals(left.Release, right.Release)) return false;
            if (!Equals(left.SoftwareType, right.SoftwareType)) return false;
            if (!Equals(left.Version, right.Version)) return false;
            return true;
        }

        [GeneratedCode("Equals.Fody", "4.0.2.0"), DebuggerNonUserCode]
        public virtual bool Equals(GTCreo4Definition other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return EqualsInternal(this, other);
        }

        [GeneratedCode("Equals.Fody", "4.0.2.0"), DebuggerNonUserCode]
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            return GetType() == obj.GetType() && EqualsInternal(this, (GTCreo4Definition)obj);
        }
        
        public override int GetHashCode()
        {
            unchecked
            {
                var comparer = EqualityComparer<object>.Default;
                var hash = comparer.GetHashCode(Name);
                hash = (hash * 397) ^ comparer.GetHashCode(Version);
                hash = (hash * 397) ^ comparer.GetHashCode(Release);
                return hash;
            }
        }

        #endregion

        #endregion
    }
}
