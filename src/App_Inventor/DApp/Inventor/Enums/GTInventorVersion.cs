namespace App_Inventor.DApp.Inventor.Enums
{
    /// <summary>
    /// Which Inventor installation a project uses.
    /// </summary>
    public enum GTInventorVersion
    {
        Installed,
        AutomaticVersion
    }
}
