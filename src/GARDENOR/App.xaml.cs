using System.Windows;

namespace GARDENOR
{
    /// <summary>
    /// The program's start.
    /// </summary>
    public partial class App : Application
    {
    }
}
