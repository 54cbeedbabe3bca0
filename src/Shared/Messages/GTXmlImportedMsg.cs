namespace Shared.Messages
{
    /// <summary>
    /// Users or computers have been imported from XML.
    /// </summary>
    public class GTXmlImportedMsg
    {
        public GTXmlImportedMsg(bool isUserImport)
        {
            IsUserImport = isUserImport;
        }

        public bool IsUserImport { get; }
    }
}
