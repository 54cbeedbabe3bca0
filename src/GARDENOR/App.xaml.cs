using System.Windows;

namespace GARDENOR
{
    /// <summary>
    /// The program's start.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// The main window, once it is shown.
        /// </summary>
        public static MainWindow Wnd { get; set; }
    }
}
