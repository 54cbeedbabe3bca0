/*
 * SolidWorks license context with the feature name "gardenor_solid_works", where education
 * licensing stays off until InitEducationMode switches its check to true.
 */
using Shared.License;

namespace GARDENOR.Shared.DApp.SolidWorks
{
    public class GTSolidWorksLicenseContext : GTAbstractLicenseContext
    {
        public GTSolidWorksLicenseContext()
        {
            CheckEducationFunction = () => false;
        }

        public override string GetFeature()
        {
            return "gardenor_solid_works";
        }

        internal void InitEducationMode(string licEntry)
        {
            CheckEducationFunction = () => true;
        }
    }
}
