using Shared.Messages;
using Shared.Messages.Impl;
using Shared.ViewModel;
using System.Data.Entity;
using System.DirectoryServices;
using System.Windows;
using Shared.AppStatus;
using System.Windows.Threading;
using PostSharp.Patterns.Model;

namespace GARDENOR.Shared.ViewModel
{
  /// <summary>
  /// Base for editing screens; IsEnabled follows the database lock: it starts from whether the
  /// admin is read-only, and these handlers only change it when the admin read-only state is added
  /// or removed.
  /// </summary>
  [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
  public class GTEditModeViewModel : GTBindableBaseNoValidation
  {
    #region --->Properties & Fields

    public Visibility AutoCheckIn { get; set; } = Visibility.Collapsed;
    public bool IsEnabled { get; set; }
    public bool IsHelpExpanded { get; set; }

    #endregion

    public GTEditModeViewModel()
    {
      IsEnabled = !GTGlobals.AppStatus.Contains(GTAppStates.AdminReadOnly);
      GTMessenger.Register<GTAddAppStatus>(this, CheckIsEnabled);
      GTMessenger.Register<GTRemoveAppStatus>(this, CheckIsEnabled);
    }

    private void CheckIsEnabled(object recipient, GTRemoveAppStatus message)
    {
      // Other removed states leave IsEnabled as it is; only the end of admin read-only turns
      // editing back on.
      if (message.RemoveState == GTAppStates.AdminReadOnly) IsEnabled = true;
    }

    private void CheckIsEnabled(object recipient, GTAddAppStatus message)
    {
      // Entering admin read-only turns editing off; any other added state is ignored.
      if (message.NewState == GTAppStates.AdminReadOnly) IsEnabled = false;
    }
  }
}
