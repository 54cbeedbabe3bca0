using GARDENOR.Shared.DApp.Creo.Definitions.ConfigValidation;
using PostSharp.Patterns.Model;
using Shared.ViewModel;

namespace GARDENOR.Shared.DApp.Creo.App
{
    /// <summary>
    /// Only automatic properties get change notification from the aspect. Every property below has
    /// an explicit body over a field, so none of them is woven.
    /// </summary>
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTPtcConfigOption : GTBindableBaseNoValidation
    {
        private string mDefaultOption;
        private int mIndex;
        private bool mIsDefaultOption;
        private bool mIsEquals;
        private string mKey;
        private string mNearestKey;
        private string mNearestValue;
        private string mPath;
        private GTConfigValidationResult mValidation;
        private string mValue;

        /// <summary>
        /// One option of a config file: its position, key, value and the file it stands in.
        /// </summary>
        public GTPtcConfigOption(int index, string key, string value, string path)
        {
            mIndex = index;
            mKey = key;
            mValue = value;
            mPath = path;
        }

        public string DefaultOption { get => mDefaultOption; set => mDefaultOption = value; }
        /// <summary>
        /// Index, Key and Value have no setter, so outside code can only read them. Only the
        /// constructor assigns their fields.
        /// </summary>
        public int Index { get => mIndex; }
        public bool IsDefaultOption { get => mIsDefaultOption; set => mIsDefaultOption = value; }
        public bool IsEquals { get => mIsEquals; set => mIsEquals = value; }
        public string Key { get => mKey; }
        public string NearestKey { get => mNearestKey; set => mNearestKey = value; }
        public string NearestValue { get => mNearestValue; set => mNearestValue = value; }
        public string Path { get => mPath; set => mPath = value; }
        public GTConfigValidationResult Validation { get => mValidation; set => mValidation = value; }
        public string Value { get => mValue; }
    }
}
