namespace Shared.ViewModel
{
    /// <summary>
    /// Defines an interface for objects that can fetch data.
    /// </summary>
    internal interface IGTHasFetch
    {
        /// <summary>
        /// Fetches data
        /// </summary>
        void FetchData();
    }
}
