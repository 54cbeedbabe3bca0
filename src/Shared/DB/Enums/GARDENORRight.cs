namespace Shared.DB.Enums
{
    /// <summary>
    /// The ids of TblRoleRightAssoc.RightId that are read by name.
    /// </summary>
    public enum GARDENORRight
    {
        IsGardenorAdmin = 2
    }
}
