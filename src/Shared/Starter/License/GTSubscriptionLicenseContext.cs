/*
 * Subscription license context for the "gardenor_adv_ext" feature; it reports no education license
 * and refuses to switch to one.
 */
using Shared.License;

namespace Shared.Starter.License
{
    public class GTSubscriptionLicenseContext : GTAbstractLicenseContext
    {
        public override string GetFeature()
        {
            return "gardenor_adv_ext";
        }

        public override bool HasEducationLicense()
        {
            return false;
        }

        public override bool SwitchToEducation()
        {
            return false;
        }
    }
}
