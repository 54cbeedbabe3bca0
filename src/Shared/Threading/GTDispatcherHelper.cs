using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Threading;

namespace Shared.Threading
{
    /// <summary>
    /// Runs code on the UI thread of the application. Without an application (the tests) the code
    /// runs at once on the calling thread.
    /// </summary>
    public static class GTDispatcherHelper
    {
        /// <summary>
        /// Runs the action at once when called on the UI thread (or without one), else queues it
        /// on the UI dispatcher. Gives null when the action ran at once.
        /// </summary>
        public static DispatcherOperation CheckBeginInvokeOnUI(Action action)
        {
            var dispatcher = AppDispatcher();
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                action();
                return null;
            }

            return dispatcher.BeginInvoke(action);
        }

        /// <summary>
        /// Runs the action on the UI thread and waits for it.
        /// </summary>
        public static void InvokeOnUI(Action action)
        {
            var dispatcher = AppDispatcher();
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                action();
                return;
            }

            dispatcher.Invoke(action);
        }

        /// <summary>
        /// Runs the function on the UI thread and gives its result.
        /// </summary>
        public static T InvokeOnUI<T>(Func<T> function)
        {
            var dispatcher = AppDispatcher();
            return dispatcher == null || dispatcher.CheckAccess() ? function() : dispatcher.Invoke(function);
        }

        /// <summary>
        /// The dispatcher of the WPF application; null without one, also where WPF itself is not
        /// there (the tests under Mono).
        /// </summary>
        private static Dispatcher AppDispatcher()
        {
            try
            {
                return CurrentAppDispatcher();
            }
            catch (FileNotFoundException)
            {
                // Only under Mono (the tests), which has no WPF assembly.
                return null;
            }
        }

        /// <summary>A method of its own, so that only calling it needs WPF's assembly.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Dispatcher CurrentAppDispatcher() => Application.Current?.Dispatcher;
    }
}
