namespace GARDENOR.Shared.DApp.Creo.Definitions.ConfigValidation.ViewModel
{
    using GARDENOR.Shared.DApp.ViewModel;
    using PostSharp.Patterns.Model;

    /// <summary>
    /// A config.pro or config.sup entry in the project detail of the config analysis: its file,
    /// where it comes from, its kind, whether the start uses it, and the option entry it was read
    /// from.
    /// </summary>
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTConfgProDetail : JalleMexDetail
    {
        public GTConfgProDetail(string name, GTDetailLocation location, GTDetailType type, bool used, JalleMexOptionsInfo optionsInfo)
        {
            Name = name;
            Location = location;
            Type = type;
            Used = used;
            OptionsInfo = optionsInfo;
        }

        public JalleMexOptionsInfo OptionsInfo { get; set; }
    }
}
