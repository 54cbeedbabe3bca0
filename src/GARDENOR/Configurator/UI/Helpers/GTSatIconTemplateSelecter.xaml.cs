/*
 * Chooses the satellite server icon template. Servers whose config file name starts with the share
 * prefix get PassiveTemplate; other servers, servers with no name and non-server items get
 * ActiveTemplate.
 */
using System.Windows;
using System.Windows.Controls;
using GARDENOR.Shared.ViewModel.Controls;

namespace GARDENOR.Configurator.UI.Helpers;

public class GTSatIconTemplateSelector : DataTemplateSelector
{
  public DataTemplate ActiveTemplate { get; set; }
  public DataTemplate PassiveTemplate { get; set; }
  public override DataTemplate SelectTemplate(object item, DependencyObject container)
  {
    if (item is not GTSatServer satServer)
      return ActiveTemplate;
    return  satServer.SyncServerDto.ConfigFileName?.StartsWith("gt_service_share_") ?? false ? PassiveTemplate : ActiveTemplate;
  }
}
