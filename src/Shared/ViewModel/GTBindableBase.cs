/*
 * Bindable base whose property change notification PostSharp adds through NotifyPropertyChanged,
 * with ExcludeExplicitProperties set.
 */
#region Using Directives

using PostSharp.Patterns.Model;
using PostSharp.Serialization;

#endregion

namespace Shared.ViewModel
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public abstract class GTBindableBase : GARDENOR.Shared.ViewModel.Base.GTAbstractBindableBase
    {
    }
}
