using CommunityToolkit.Mvvm.DependencyInjection;
using GARDENOR.Core;

namespace GARDENOR.Shared.DApp
{
    /// <summary>
    /// The registries the program holds once.
    /// </summary>
    public static class GlobalRegistries
    {
        /// <summary>
        /// The projects built for this session.
        /// </summary>
        public static JalleMexRegistry Registry => Ioc.Default.GetService<JalleMexRegistry>();
    }
}
