/*
 * Base license context for one feature. The subclass supplies the feature name, which is also
 * ApplicationName, while version, license control and education switching return fixed values.
 * Education availability comes from a delegate that each subclass must set, and failed license
 * names are collected and joined for display.
 */
using System;
using System.Collections.Generic;

using Shared.DApp.Generic;

namespace Shared.License
{
    public abstract class GTAbstractLicenseContext : IGTLicenseContext, IGTHasFlexLicense
    {
        private readonly List<string> _failedLicenses = new List<string>();
        public abstract string GetFeature();
        /// <summary>
        /// Null until a subclass assigns it, and both education checks call it without a null test.
        /// </summary>
        protected Func<bool> CheckEducationFunction;

        protected GTAbstractLicenseContext()
        {
        }

        public string ApplicationName => GetFeature();

        public string GetVersion() => "10.0";

        public bool IsUnderLicenseControl() => true;

        public virtual bool SwitchToEducation() => true;

        public virtual bool HasEducationLicense() => CheckEducationFunction();

        public void AddFailedLicense(string lic)
        {
            _failedLicenses.Add(lic);
        }

        /// <summary>
        /// Names are joined in the order they were added, separated by a comma and a space.
        /// </summary>
        public string GetFailedLicenses() => string.Join(", ", _failedLicenses.ToArray());

        public bool CheckEducationLicenseContext()
        {
            // True outside the Education state; inside it, the delegate decides.
            return !GARDENOR.GTGlobals.AppStatus.Contains(Shared.AppStatus.GTAppStates.Education) || CheckEducationFunction();
        }
    }
}
