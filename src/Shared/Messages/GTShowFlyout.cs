using System;
using System.Windows;

namespace Shared.Messages
{
    /// <summary>
    /// Opens or closes a flyout of the main window with the content given.
    /// </summary>
    public class GTShowFlyout
    {
        public enum GTFlyoutPosition
        {
            Top,
            Right
        }

        public GTShowFlyout(GTFlyoutPosition position = GTFlyoutPosition.Top, bool show = false, object content = null, Action postLoad = null)
        {
            Position = position;
            Show = show;
            Content = content;
            PostLoad = postLoad;
        }

        public GTFlyoutPosition Position { get; }

        public bool Show { get; }

        public object Content { get; }

        /// <summary>
        /// Information shown instead of the content.
        /// </summary>
        public UIElement InformationUi { get; set; }

        /// <summary>
        /// Runs once the content is shown.
        /// </summary>
        public Action PostLoad { get; }
    }
}
