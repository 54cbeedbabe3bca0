using GARDENOR.ViewModel;

namespace GARDENOR.Shared.ViewModel
{
    /// <summary>Defines the data</summary>
    internal interface IGTHasToolTip
    {
        /// <summary>Defines the data</summary>
        /// <param name="parameterName"></param>
        /// <returns></returns>
        GTAdminParameterToolTip GetToolTip(string parameterName);
    }
}
