/*
 * Inventor names and two XML file names; Name and ProcessName share the value Inventor.
 */
namespace GARDENOR.Core.DApp.Inventor
{
    internal static class GTInventorConsts
    {
        public const string Name = "Inventor";
        public const string ProcessName = "Inventor";
        public const string ApplOptionsFile = "UserApplicationOptions.xml";
        public const string CustomizationFile = "InventorCustomization.xml";
    }
}
