namespace Shared.Messages
{
    /// <summary>
    /// Shows or hides the information of the project in use, at a tab.
    /// </summary>
    public class GTShowAppInformation
    {
        public GTShowAppInformation(bool showAppInfo = true, int tab = 0)
        {
            Show = showAppInfo;
            Tab = tab;
        }

        public bool Show { get; }

        public int Tab { get; }
    }
}
