/*
 * Shows admin status text: the constructor subscribes to database-loaded and successful-sync
 * messages, and each handler overwrites the same info message, so the status bar displays
 * whichever of the two arrived most recently.
 */
using PostSharp.Patterns.Model;
using GARDENOR.Shared.ViewModel.StatusBar;
using Shared.Messages;

namespace GARDENOR.ViewModel
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    internal class GTStatusBarAdminModelView : GTAbstractClientStatusBarViewModel
    {
        public GTStatusBarAdminModelView()
        {
            global::Shared.Messages.Impl.GTMessenger.Register<GTDatabaseLoaded>(this, DbLoaded);
            global::Shared.Messages.Impl.GTMessenger.Register<GTSuccessSyncMessage>(this, LastSuccessSyncMessage);
        }

        /// <summary>
        /// Replaces any earlier sync time with the loaded database's path.
        /// </summary>
        private void DbLoaded(object recipient, GTDatabaseLoaded obj)
        {
            InfoMessage = obj.DbPath;
        }

        private void LastSuccessSyncMessage(object recipient, GTSuccessSyncMessage message)
        {
            InfoMessage = message.SyncTime;
        }
    }
}
