/*
 * Holds one toolkit entry's config path, ProtkDat value and active flag as read-only data.
 */
namespace GARDENOR.ViewModel
{
    public class GTToolkitEntryViewModel
    {
        public string ConfigProPath { get; }

        public string ProtkDat { get; }

        public bool IsActive { get; }

        /// <summary>
        /// Values are stored as given; properties cannot change afterward.
        /// </summary>
        public GTToolkitEntryViewModel(string configProPath, string protkDat, bool isActive)
        {
            this.ConfigProPath = configProPath;
            this.ProtkDat = protkDat;
            this.IsActive = isActive;
        }
    }
}
