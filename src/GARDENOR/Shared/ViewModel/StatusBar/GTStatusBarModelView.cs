/*
 * Status bar view models whose property change notifications come from the PostSharp
 * NotifyPropertyChanged aspect on each class. One carries a main-servers string, and the other is
 * an abstract client base that holds a sync result holder.
 */
namespace GARDENOR.Shared.ViewModel.StatusBar
{
    using GARDENOR.Sync;

    using PostSharp.Patterns.Model;

    [NotifyPropertyChanged]
    public class GTLicenseInfoViewModel : global::Shared.ViewModel.GTBindableBaseNoValidation
    {
        private string mainServers;

        public string MainServers
        {
            get
            {
                return mainServers;
            }

            set
            {
                mainServers = value;
            }
        }
    }

    [NotifyPropertyChanged]
    public abstract class GTAbstractClientStatusBarViewModel : global::Shared.ViewModel.GTStatusBarModelView
    {
        private GTSyncResultHolder syncResultHolder;

        public GTSyncResultHolder SyncResultHolder
        {
            get
            {
                return this.syncResultHolder;
            }

            set
            {
                this.syncResultHolder = value;
            }
        }

        /// <summary>
        /// Left empty, so setting changes routed here by the base class cause no action in this
        /// view model.
        /// </summary>
        protected override void ChangeSetting(string propertyName)
        {
        }
    }
}
