namespace GARDENOR.Shared.DApp.ViewModel
{
    /// <summary>
    /// Result of looking up an add-in by a configured id: the key it was found under and its
    /// values (file, then class id). Both hold "!NOT_FOUND" when nothing matched.
    /// </summary>
    public class GTConfigValuesCollectionInfo
    {
        public string Configkey { get; set; }

        public string[] Values { get; set; }
    }
}
