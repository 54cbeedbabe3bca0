namespace App_Inventor.DApp.Inventor.Enums
{
    /// <summary>
    /// Where Inventor's options and customisation files are taken from.
    /// </summary>
    public enum GTInvConfigFileLocation
    {
        Inherit,
        Appdata,
        Custom
    }
}
