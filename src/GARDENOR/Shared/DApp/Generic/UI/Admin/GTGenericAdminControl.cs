using System.Windows;
using System.Windows.Controls;

namespace GARDENOR.Shared.DApp.Generic.UI.Admin
{
    /// <summary>
    /// The admin view of a project: the views added, one below the other.
    /// </summary>
    public class GTGenericAdminControl : UserControl
    {
        private readonly StackPanel _panel = new StackPanel();

        public GTGenericAdminControl()
        {
            Content = new ScrollViewer { Content = _panel, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        }

        public void AddToContent(UIElement content)
        {
            _panel.Children.Add(content);
        }
    }
}
