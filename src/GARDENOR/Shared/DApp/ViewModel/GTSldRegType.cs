namespace GARDENOR.Shared.DApp.ViewModel
{
    /// <summary>
    /// The scope a SolidWorks registry file (*.sldreg) belongs to.
    /// </summary>
    public enum GTSldRegType
    {
        UNIT
    }
}
