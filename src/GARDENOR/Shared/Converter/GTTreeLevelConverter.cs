/*
 * WPF value converter that turns an element into its nesting depth in a TreeView by counting its
 * TreeViewItem ancestors.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace GARDENOR.Shared.Converter;

#nullable enable

public class GTTreeLevelConverter : IValueConverter
{
  #region Public Methods and Operators

  public object Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture)
  {
    var i = 0;
    if (value is not DependencyObject o)
      return i;

    // The walk starts at the parent, so the element itself is not counted: a top-level item gives
    // 0 and its child gives 1.
    for (var p = VisualTreeHelper.GetParent(o); p is not TreeView && p != null; p = VisualTreeHelper.GetParent(p))
    {
      if (p is TreeViewItem)
        i++;
    }

    return i;
  }

  public object ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo? culture)
  {
    throw new NotSupportedException();
  }

  #endregion
}
