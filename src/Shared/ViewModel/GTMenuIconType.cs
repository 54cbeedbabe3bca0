namespace Shared.ViewModel
{
    /// <summary>
    /// Defines constant values representing standard menu icon types within the application.
    /// </summary>
    public static class GTMenuIconType
    {
        /// <summary>
        /// Represents the menu of the settings object.
        /// </summary>
        public const string SettingsMenu = "SettingsMenu";
        /// <summary>
        /// Represents the messages menu icon type.
        /// </summary>
        public const string Messages = "Messages";
    }
}
