namespace App_AutoCad.DApp.AutoCad.Enums
{
    /// <summary>
    /// Which AutoCAD installation a project uses.
    /// </summary>
    public enum GTAutoCadVersion
    {
    }
}
