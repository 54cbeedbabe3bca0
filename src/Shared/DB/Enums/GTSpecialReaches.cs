namespace Shared.DB.Enums
{
    /// <summary>
    /// Member ids of access groups that stand for no single user.
    /// </summary>
    public enum GTSpecialReaches : long
    {
        Everybody = -1
    }
}
