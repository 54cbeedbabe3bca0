using System.Windows.Media;

namespace Shared.ViewModel
{
    /// <summary>
    /// A view model with a background colour of its own, given as a colour string such as
    /// "#RRGGBB"; an empty or unreadable string clears it.
    /// </summary>
    public abstract class GTColoredBindableBase : GTBindableBaseNoValidation
    {
        public SolidColorBrush CustomBackground { get; private set; }

        protected void SetCustomBackground(string color)
        {
            try
            {
                CustomBackground = string.IsNullOrWhiteSpace(color) ? null : new SolidColorBrush((Color)ColorConverter.ConvertFromString(color));
            }
            catch (System.FormatException)
            {
                CustomBackground = null;
            }

            OnPropertyChanged(nameof(CustomBackground));
        }
    }
}
