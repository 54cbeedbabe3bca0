namespace GARDENOR.Core.DApp.Creo
{
    /// <summary>
    /// The kinds of Creo configuration file a project writes, as asked for by
    /// GTCreoApp.GetConfigFiles: config.pro, config.sup, the customization.ui file and the
    /// dynamic ui file.
    /// </summary>
    public enum GTCreoConfigType
    {
        Pro,
        Sup,
        Ui,
        DynamicUi
    }
}
