using System;
using CommunityToolkit.Mvvm.DependencyInjection;

namespace Shared
{
    /// <summary>
    /// Gives the one instance of a view model that the program registers (Ioc.Default).
    /// </summary>
    public class GTGlobalSingletonHandler
    {
        public object GetSingleton(Type type) => Ioc.Default.GetService(type);
    }
}
