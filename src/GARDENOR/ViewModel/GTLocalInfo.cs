/*
 * Holds one installation path string, with PostSharp raising property-change notifications for
 * binding.
 */
using PostSharp.Patterns.Model;
using Shared.ViewModel;

namespace GARDENOR.ViewModel
{
    [NotifyPropertyChanged]
    public class GTLocalInfo : GTBindableBaseNoValidation
    {
        public string InstallationPath { get; set; }
    }
}
