namespace App_Inventor.DApp.Inventor.Enums
{
    /// <summary>
    /// Where the add-in files of an Inventor project are written.
    /// </summary>
    public enum GTInvAddInLocation
    {
        Inherit,
        Dependent,
        Independent
    }
}
