/*
 * A bindable label whose Value is the translation of Key. Value is re-raised on every
 * language-change message so bound text follows the current language.
 */
using PostSharp.Patterns.Model;
using Shared.i18n;
using Shared.Messages;
using Shared.ViewModel;


namespace GARDENOR.ViewModel
{
    [NotifyPropertyChanged]
    public class GTConfigArea : GTBindableBaseNoValidation
    {
        public GTConfigArea(string key)
        {
            Key = key;
            global::Shared.Messages.Impl.GTMessenger.Register<GTLangChangeMessage>(this, LangChanged);
        }

        public string Key { get; set; }

        public string Value
        {
            get { return GTLangUtil.GetTranslation(Key); }
            // Setting Value stores the text as the key, not as a translation; the getter
            // translates it again.
            set { Key = value; }
        }
        

        private void LangChanged(object recipient, GTLangChangeMessage obj)
        {
            OnPropertyChanged("Value");
        }
    }
}
