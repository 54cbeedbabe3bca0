/*
 * Chooses the group template from the active authentication provider and ignores the item: a
 * custom provider gets CustomAuthTemplate, anything else gets LdapTemplate.
 */
using System.Windows;
using System.Windows.Controls;
using GARDENOR.Auth;
using GARDENOR.Shared;
using GARDENOR.Shared.ViewModel.Group;

namespace GARDENOR.Configurator.UI.Helpers;

public class GTAuthGroupTemplateSelector : DataTemplateSelector
{
  public DataTemplate CustomAuthTemplate { get; set; }
  public DataTemplate LdapTemplate { get; set; }
  public override DataTemplate SelectTemplate(object item, DependencyObject container)
  {
    return GTGlobals.AuthProviderHandler is GTCustomAuthProvider ? CustomAuthTemplate : LdapTemplate;
  }
}
