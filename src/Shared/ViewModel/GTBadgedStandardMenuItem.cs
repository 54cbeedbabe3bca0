/*
 * Standard menu item with a badge colour and badge text; plain properties raise no change
 * notification.
 */
using System.Windows.Media;

namespace Shared.ViewModel
{
    public class GTBadgedStandardMenuItem : GTStandardMenuItem
    {
        public SolidColorBrush BadgeColor { get; set; }
        public string BadgeValue { get; set; }
    }
}
