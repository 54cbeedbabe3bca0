/*
 * One row of the push directory list, holding a path and a selected flag, with change notification
 * added by PostSharp's NotifyPropertyChanged aspect.
 */
using Shared.ViewModel;
using PostSharp.Patterns.Model;

namespace GARDENOR.Shared.ViewModel.Controls
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTWhiteListItem : GTBindableBaseNoValidation
    {
        public GTWhiteListItem(string item)
        {
            Item = item;
        }

        public bool IsSelected { get; set; }
        [SilentChange]
        public string Item { get; set; }
    }
}
