/*
 * Wraps a single name, fixed once when the object is constructed.
 */
namespace GARDENOR.Configurator.UI
{
    class GTGlobalSettings
    {
        public string Name { get; }
        /// <summary>
        /// Stores name as given, with no check for null or empty.
        /// </summary>
        public GTGlobalSettings(string name)
        {
            Name = name;
        }
    }
}
