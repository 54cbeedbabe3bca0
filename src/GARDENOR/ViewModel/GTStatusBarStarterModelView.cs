/*
 * Puts the time of the last successful sync into the status bar. The constructor subscribes to
 * success messages, and changes to settings are ignored.
 */
using Shared.i18n;
using Shared.Messages;
using PostSharp.Patterns.Model;

namespace GARDENOR.ViewModel
{
    [NotifyPropertyChanged]
    public class GTStatusBarStarterModelView : GARDENOR.Shared.ViewModel.StatusBar.GTAbstractClientStatusBarViewModel
    {
        public GTStatusBarStarterModelView()
        {
            global::Shared.Messages.Impl.GTMessenger.Register<GTSuccessSyncMessage>(this, LastSuccessSyncMessage);
        }

        protected override void ChangeSetting(string propertyName)
        {
        }

        private void LastSuccessSyncMessage(object recipient, GTSuccessSyncMessage obj)
        {
            SetLastSync(obj.SyncTime);
        }

        private void SetLastSync(string time)
        {
            // Each success message replaces InfoMessage with the translated LAST_SUCCESS_SYNC text
            // filled with that message's time.
            InfoMessage = GTLangUtil.GetTranslation("LAST_SUCCESS_SYNC", time);
        }
    }
}
