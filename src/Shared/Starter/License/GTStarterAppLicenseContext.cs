/*
 * License context for the starter app: it requests the "gardenor_adv_ext" feature and disables the
 * education check with a function that always returns false.
 */
using Shared.License;

namespace Shared.Starter.License
{
    public class GTStarterAppLicenseContext : GTAbstractLicenseContext
    {
        public GTStarterAppLicenseContext()
        {
            CheckEducationFunction = () => false;
        }

        public override string GetFeature()
        {
            return "gardenor_adv_ext";
        }
    }
}
