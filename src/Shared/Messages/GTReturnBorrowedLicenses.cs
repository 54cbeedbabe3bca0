namespace Shared.Messages
{
    /// <summary>
    /// Asks for the borrowed licences to be returned.
    /// </summary>
    public class GTReturnBorrowedLicenses
    {    }
}
