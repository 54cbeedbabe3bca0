using CommunityToolkit.Mvvm.DependencyInjection;
using GARDENOR.DApp.SolidWorks.License.Data;
using GARDENOR.DApp.SolidWorks.License.events;
using GARDENOR.DApp.SolidWorks.UI.ViewModel;
using Shared.DApp;
using Shared.Messages.Impl;
using Shared.Threading;

namespace GARDENOR.DApp.SolidWorks.License.impl
{
    /// <summary>
    /// The Starter's manager of the SolidWorks licence servers (JalleMexBuilder creates it): every
    /// server that a SolidWorks project names (GTAddSwLicContextMessage) is listed once in
    /// GTSwLicServerViewModel, whose servers the licence page's analysis asks with lmutil.
    /// </summary>
    public class GTSwLicManager : IGTDAppLicManager
    {
        public GTSwLicManager()
        {
            GTMessenger.Register<GTAddSwLicContextMessage>(this, (_, msg) => GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
                Ioc.Default.GetService<GTSwLicServerViewModel>()?.AddServer(new GTSolidWorksLicServer { Name = msg.Server })));
        }
    }
}
