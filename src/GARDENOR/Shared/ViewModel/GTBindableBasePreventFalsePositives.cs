/*
 * Bindable base that reports no validation errors: Error is null, the indexer returns an empty
 * string for every column, and ChangeSetting ignores each property name.
 */
using PostSharp.Patterns.Model;
using GARDENOR.Shared.ViewModel.Base;

namespace GARDENOR.Shared.ViewModel
{
  /// <summary>
  /// PostSharp adds the property-change notification.
  /// </summary>
  [NotifyPropertyChanged(ExcludeExplicitProperties = true, PreventFalsePositives = true)]
  public abstract class GTBindableBasePreventFalsePositives : GTAbstractBindableBase
  {
    #region --->Properties & Fields

    public override string Error => null;

    /// <summary>
    /// The indexer
    /// </summary>
    public override string this[string columnName] => string.Empty;

    #endregion


    protected override void ChangeSetting(string propertyName)
    {
    }

  }
}
