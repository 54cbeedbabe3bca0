/*
 * License context for this app, naming its license feature and turning off the education check.
 */
using Shared.License;

namespace AutoProjectApp.DApp
{
    public class GTAutoProjectLicenseContext : GTAbstractLicenseContext
    {
        public GTAutoProjectLicenseContext()
        {
            // The education check always reports false here.
            CheckEducationFunction = () => false;
        }

        public override string GetFeature()
        {
            return "gardenor_apps";
        }
    }
}
