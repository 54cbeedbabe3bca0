/*
 * Edits the sync settings of one group. FetchData loads the shared sync-server record (always id
 * 1) and the group's system-environment record into bindable properties. ChangeSetting copies them
 * back once Validate passes. The indexer gives the UI error text per field, while Validate sets
 * IsValid through the Check helpers. ChangeSetting does nothing while IsInit is false, and
 * FetchData clears IsInit while it loads.
 */
using System;

using System.Windows;
using System.Windows.Input;



using System.IO;
using PostSharp.Patterns.Model;

using GARDENOR.Shared.ViewModel;

using s = Shared.i18n.GTLangUtil;

using Shared.Enums.ELROTRA;
using GARDENOR.Shared.DB;
using Database.Model.System;
using Database.Model.Templates.System;
using Shared.Extensions;
using GARDENOR.Shared.DB.DTO;
using Shared.DB.Model;

namespace GARDENOR.ViewModel
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
  public class GTSyncServerViewModel : GTAbstractSyncServerViewModel
  {
    /// <summary>
    /// Built on first use by TextBoxButtonCmdWithParameter and reused after that.
    /// </summary>
    ICommand _txTBoxButtonCmdWithParameter;

    #region Properties

    public GTYesNo ChecksumCheck { get; set; }

    public string Destination { get; set; }


    public override string Error { get { return string.Empty; } }

    public string GlobalDestination { get; set; }

    public int GlobalInterval { get; set; }
    public IGTStandardSystemEnvs GlobalValues { get; set; }

    public int? Interval { get; set; }



    public bool IsEditable { get; set; }
    public bool IsSubGroup { get; set; }

    /// <summary>
    /// Errors are reported only for sections that are switched on, and "required" applies only to
    /// the main group (id 1), except the URL that an active server needs in every group.
    /// </summary>
    public override string this[string columnName]
    {
      get
      {
        if (SyncActive == GTYesNo.Yes)
          switch (columnName)
          {
            case "Interval":
              // In the main group an interval of 0 is a required-field error. In a sub-group, 0
              // passes through the break below. A null Interval passes every check here.
              if (Interval == 0) if (TblSystemEnv.Id == 1) return s.GetTranslation("Validation_Required");

              if (Interval == 0) break;
              try
              {
                if (Interval < 0) return s.GetTranslation("Validation_Not_positive_number");

              }
              catch { return s.GetTranslation("Validation_Not_a_number"); }

              break;

          }
        if (ServerActive == GTYesNo.Yes)
        {
          switch (columnName)
          {
            case "TxtServerName":
              // Only the main group needs a server name; sub-groups may leave it empty.
              if (TxtServerName.IsEmpty() && TblSystemEnv.Id == 1)
                return s.GetTranslation("Validation_Required");
              break;
            case "Url":
              if (Url.IsEmpty())
                return s.GetTranslation("Validation_Required");

              break;
          }

        }
        return null;
      }
    }
    
    public string RestUrl { get; set; }

    public GTYesNo SendResult { get; set; }

    public GTYesNo ServerActive { get; set; }

    public GTYesNo StartWithWindows { get; set; }

    public GTYesNo SyncActive { get; set; }

    public string SyncTime { get; set; }

    public GTSyncCronType SyncType { get; set; }

    public ICommand TextBoxButtonCmdWithParameter
    {
      get
      {
        // The "Dest" parameter opens the folder picker. Any other string, and any non-string, does
        // nothing.
        return _txTBoxButtonCmdWithParameter ?? (_txTBoxButtonCmdWithParameter = new GTSimpleCommand
          {

            CanExecuteDelegate = x => true,
            ExecuteDelegate = x =>
            {
              var para = x as string;
              if (para == null) return;

              if (para == "Dest")

                ChangeDestination();
            }
          });
      }
    }




    public string TxtComment { get; set; }

    public string TxtServerName { get; set; }
    public GTSyncType Type { get; set; }
    public string Url { get; set; }
    #endregion

    #region Methods

    protected override void ChangeSetting(string propertyName)
    {
      if (!IsInit) return;
      // Changes to IsValid itself are skipped, because Validate assigns IsValid on every call.
      // Invalid input writes nothing back, so both records keep their last valid values.
      if (propertyName != "IsValid" && Validate())
      {

        TblSyncServer.TxtServername = TxtServerName;
        TblSyncServer.TxtComment = TxtComment;
        TblSyncServer.TxtPath = Url;
        TblSyncServer.Active = ServerActive;
        TblSyncServer.SyncType = Type;
        // The REST base is only written from the main group, although sub-groups still write the
        // other server fields to the same record 1.
        if (!IsSubGroup) TblSyncServer.RestBase = RestUrl;
        TblSystemEnv.SyncDestination = Destination;
        TblSystemEnv.SyncActive = SyncActive;
        TblSystemEnv.Autostart = StartWithWindows;
        // For the main group, an interval of 0 is stored as 120. Group 5 with 0 keeps 0, and a
        // null interval stays null.
        TblSystemEnv.SyncInterval = (TblSystemEnv.Id == 1 && Interval == 0) ? 120 : Interval;
        TblSyncServer.CheckSumValidate = ChecksumCheck;
        TblSystemEnv.SendResult = SendResult;
        TblSystemEnv.SyncCronType = SyncType;
      }
    }

    /// <summary>
    /// Returns null if the dialog is cancelled. With folderNameOnly, only the last segment is
    /// returned, so C:\Data\Sync gives "Sync".
    /// </summary>
    protected static string OpenFolderDialog(string rootDir, bool folderNameOnly = true)
    {
      var dialog = new Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog
      {
        InitialDirectory = rootDir,
        IsFolderPicker = true,
        Multiselect = false
      };

      if (dialog.ShowDialog() == Microsoft.WindowsAPICodePack.Dialogs.CommonFileDialogResult.Ok)
        return folderNameOnly == true ? Path.GetFileName(dialog.FileName) : dialog.FileName;

      return null;
    }
    public void FetchData(long id)
    {
      IsInit = false;
      IsSubGroup = id != 1;

      // The server record is always id 1 whatever the group. Only the system-environment record
      // depends on id.
      TblSyncServer = GTSyncServerUtil.GetSyncServer(1);
      TblSystemEnv =
        GTDataBase.GetInstance().GetSystemEnv<IGTStandardSystemEnvs>(id);

      TxtServerName = TblSyncServer.TxtServername;
      TxtComment = TblSyncServer.TxtComment;
      Url = TblSyncServer.TxtPathDisplay;
      SyncActive = TblSystemEnv.SyncActive;
      ChecksumCheck = TblSyncServer.CheckSumValidate;
      ServerActive = TblSyncServer.Active;
      Type = TblSyncServer.SyncType;
      RestUrl = TblSyncServer.RestBase;
      Destination = TblSystemEnv.SyncDestination;
      StartWithWindows = TblSystemEnv.Autostart;
      // Applies the same 0-to-120 default as ChangeSetting, so the main group shows the value that
      // would be saved.
      Interval = (TblSystemEnv.Id == 1 && TblSystemEnv.SyncInterval == 0) ? 120 : TblSystemEnv.SyncInterval;
      SyncType = TblSystemEnv.SyncCronType;
      SendResult = TblSystemEnv.SendResult;

      // A sub-group gets the main group's stored values. The main group gets a fresh record reset
      // to defaults.
      if (id != 1) GlobalValues = GTDataBase.GetInstance().GetSystemEnv<IGTStandardSystemEnvs>(1);
      else
      {
        GlobalValues = new GTTblSystemEnv().AsInterface();
        GlobalValues.SetToDefault();
      }
      IsInit = true;
    }
    #endregion
    #region Implementation

    void ChangeDestination()
    {
       // Passes false so the full path is kept. The picker starts in the user profile, and
       // cancelling leaves Destination unchanged.
       string dir = GTSyncServerViewModel.OpenFolderDialog(
          Environment.GetFolderPath(Environment.SpecialFolder.UserProfile),false);
       if (dir == null) return;
      Destination = dir;
    }

    void CheckGroupSettings()
    {
      // An empty destination and a 0 interval are both allowed in sub-groups.
      if (!Destination.IsEmpty() && !Destination.IsValidPath()) IsValid = false;

      if (Interval != 0) CheckIsInt();
    }

    void CheckIsInt()
    {
      try
      {
        var time = Interval;
        if (time < 0) IsValid = false;
      }catch
      {
        IsValid = false;
      }
    }

    /// <summary>
    /// In the main group, the server name, a valid destination path and a non-zero interval are all
    /// required.
    /// </summary>
    void CheckSystemEnvSetting()
    {
      if (TxtServerName.IsEmpty()) IsValid = false;
      if (!Destination.IsValidPath()) IsValid = false;
      if ( Interval == 0) IsValid = false;
      CheckIsInt();
    }

    

    bool Validate()
    {
      // Starts from true, and each check can only clear it, so one failing check makes the result
      // false.
      IsValid = true;
      if (SyncActive == GTYesNo.Yes)
      {
        if (TblSystemEnv.Id == 1) CheckSystemEnvSetting(); else CheckGroupSettings();
      }
      // An active server needs a URL in every group, as the indexer also reports.
      if (ServerActive == GTYesNo.Yes && Url.IsEmpty()) IsValid = false;
      return IsValid;
    }
    #endregion

  }

}
