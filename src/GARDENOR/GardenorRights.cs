namespace GARDENOR
{
    /// <summary>
    /// Rights that decide which configurator pages a user may see in SA mode (the user
    /// management and the weight resources pages). Unlike the rights 0 to 15 read by
    /// GTUserRights, none of these has a right id stored in the role rights table, so no user
    /// holds them from the database; see GTUserRightsExtensions.CanSeeAny.
    /// </summary>
    public enum GardenorRights
    {
        UsersManage,
        UsersRoot,
        WeightResources
    }
}
