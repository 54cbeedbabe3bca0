using System.Windows;

namespace Shared.Messages
{
    /// <summary>
    /// Sets the state of the main window; without a state the window is brought to the front.
    /// </summary>
    public class GTWindowStateMessage
    {
        public GTWindowStateMessage()
        {
        }

        public GTWindowStateMessage(WindowState state)
        {
            State = state;
        }

        public WindowState? State { get; }
    }
}
