namespace Shared.ViewModel.MenuItem
{
    /// <summary>
    /// Defines the contract for a menu item to get access to the language keys
    /// </summary>
    public interface IGTMenuItem
    {
        /// <summary>
        /// The language key for the label. The content is in the language resource dictionaries.
        /// </summary>
        string LabelLangKey { get; set; }

        /// <summary>
        /// The language key for the ToolTip. The content is in the language resource dictionaries.
        /// </summary>
        string ToolTipLangKey { get; set; }

        string Caption { get; set; } object PageToOpen { get; set; }
    }
}
