namespace GARDENOR
{
    /// <summary>
    /// The installation's configuration; its mode decides which admin pages are offered.
    /// </summary>
    public static class GTConfigXml
    {
        public enum GenesisMode
        {
            SA
        }
    }
}
