using Shared.Util;

namespace Shared.Messages
{
    /// <summary>
    /// Shows a help file of the help folder in the help browser.
    /// </summary>
    public class GTHelpBrowseMessage
    {
        public GTHelpBrowseMessage(string helpFileName)
        {
            Destination = GTAppUtil.GetHelpFile(helpFileName);
        }

        /// <summary>
        /// The full path of the help file.
        /// </summary>
        public string Destination { get; }
    }
}
