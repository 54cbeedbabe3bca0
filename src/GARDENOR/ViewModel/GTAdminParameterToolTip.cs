/*
 * Builds the display lines of a parameter tooltip as bindable strings, each set through its own
 * method that prefixes a label and blanks the line when that label's source IsEmpty.
 */
namespace GARDENOR.ViewModel
{
    using PostSharp.Patterns.Model;
    using global::Shared.Extensions;
    using global::Shared.i18n;
    using global::Shared.ViewModel;

    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTAdminParameterToolTip : GTBindableBaseNoValidation
    {
        public string DefaultValue { get; set; }

        public string Parameter { get; set; }

        public string Title { get; set; }

        public string Value { get; set; }

        public void SetDefaultValue(string origin, string value)
        {
            // Origin "Server" with value "5" gives "Server: 5"; an origin for which IsEmpty holds
            // yields an empty string whatever the value.
            this.DefaultValue = origin.IsEmpty()
                ? string.Empty
                : $"{origin}: {value}";
        }

        public void SetParameter(string parameter)
        {
            // Parameter "Timeout" becomes the translated "Tooltip_Parameter" label, a colon, then
            // "Timeout".
            this.Parameter = parameter.IsEmpty()
                ? string.Empty
                : $"{GTLangUtil.GetTranslation("Tooltip_Parameter")}: {parameter}";
        }

        public void SetTitle(string title)
        {
            // The title argument is not read; the text is always the "Tooltip_For_This_Computer"
            // translation.
            this.Title = GTLangUtil.GetTranslation("Tooltip_For_This_Computer");
        }

        public void SetValue(string origin, string value)
        {
            this.Value = origin.IsEmpty()
                ? string.Empty
                : $"{origin}: {value}";
        }
    }
}
