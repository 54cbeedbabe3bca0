using PostSharp.Patterns.Model;
using GARDENOR.ViewModel;
using GTCedProject.Config;
using PostSharp.Patterns.Threading;
using GARDENOR.Shared.ViewModel;

namespace GARDENOR.Shared.DApp.CoCreate.UI.ToolTips {
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public partial class GTCedProjectToolTipViewModel : GTAbstractToolTipViewModel {
    }
}
