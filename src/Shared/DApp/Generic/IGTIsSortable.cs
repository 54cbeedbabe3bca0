/*
 * Settable group and sort positions plus FetchData, which takes a long id.
 */
namespace Shared.DApp.Generic
{
    public interface IGTIsSortable
    {
        int GroupPos { get; set; }

        int SortPos { get; set; }

        void FetchData(long id);
    }
}
