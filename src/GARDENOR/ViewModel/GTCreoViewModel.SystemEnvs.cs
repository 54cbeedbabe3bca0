/*
 * Maps the Creo system-environment interface onto the view model's generically named storage
 * properties, loads one stored environment into the view model and saves it back after edits.
 * FetchData clears IsInit, copies the stored values through the property setters, resolves the
 * local and global license servers, loads tooltips, and only then sets IsInit again. ChangeSetting
 * checks IsInit, so the assignments made while loading do not cause saves. Text-box buttons send a
 * string parameter to one shared command, which opens a folder picker and writes the chosen folder
 * back through the matching property.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Xml.Serialization;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using CreoApp.Database;
using Database.Model.System;
using Database.Model.Templates.System;
using PostSharp.Aspects;
using PostSharp.Patterns.Model;
using Shared.DB.Enums;
using Shared.DB.Model;
using Shared.Util;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.ViewModel;

namespace GARDENOR.ViewModel
{
  public sealed partial class GTCreoViewModel : GTAbstractProjectViewModel<GTCreoToolTipViewModel>, IGTCreoSystemEnvs
  {
    #region Not in Database

    /// <summary>
    /// The command is created on first access and kept in a field, so every button bound to it
    /// shares one instance.
    /// </summary>
    public ICommand TextBoxButtonCmdWithParameter
    {
      get
      {
        // CanExecute always returns true, so the buttons are never disabled by this command.
        return _txTBoxButtonCmdWithParameter ?? (_txTBoxButtonCmdWithParameter = new GTSimpleCommand
        {
          CanExecuteDelegate = x => true,
          ExecuteDelegate = x =>
          {
            // A parameter that is not a string is ignored.
            if (!(x is string param))
              return;
            // The checks are independent, but the strings differ, so at most one handler runs. For
            // example, "DataDir" runs only ChangeDataFolder. An unknown string has no effect.
            if (param == "FixedPath")
              ChangeFixedCreoPath();
            if (param == "Startkey")
              ChangeStartkey();
            if (param == "ProeUserDir")
              ChangeProeUserDir();
            if (param == "DataDir")
              ChangeDataFolder();
            if (param == "WfRoot")
              ChangeWfRoot();
            if (param == "WfCache")
              ChangeWfCache();
            if (param == "CreoAgentHome")
              ChangeCreoAgentHome();
            if (param == "TrailDir")
              ChangeTrailDir();
            if (param == "PlotDir")
              ChangePlotDir();
            if (param == "PlotFileDir")
              ChangePlotFileDir();
            if (param == "UserConfigDir")
              ChangeUserConfDir();
            if (param == "AltPath")
              ChangeAltPath();
          }
        });
      }
    }

    #endregion

    #region IGTCreoSystemEnv - Impl
    /// <inheritdoc/>
    public global::Shared.Enums.ELROTRA.GTYesNo SyncBeforeProjectStart
    {
      // Passes reads and writes straight through to YesNoFive, so both names always hold the same
      // value. The other interface properties with one-line accessors follow the same pattern.
      get { return YesNoFive; }
      set { YesNoFive = value; }
    }

    /// <inheritdoc/>
    public long SystemEnvId
    {
      get { return LongValue; }
      set { LongValue = value; }
    }

    /// <inheritdoc/>
    public int? TimeoutFlexServer
    {
      get { return OptionalIntSix; }
      set { OptionalIntSix = value; }
    }

    /// <inheritdoc/>
    public string TrailDir
    {
      get { return TrailDir_; }
      set
      {
        // Skips the assignment when the value is unchanged. String equality is ordinal here, and
        // null equals null.
        if (value == TrailDir) return;
        TrailDir_ = value;
      }
    }

    /// <inheritdoc/>
    public Api.Enums.ELROTRA.GTUiFileLocation UiFileLocation
    {
      get { return UiFileLocation2; }
      set { UiFileLocation2 = value; }
    }

    /// <inheritdoc/>
    public global::Shared.Enums.ELROTRA.GTYesNo UseAltPath
    {
      get { return WcYesNo; }
      set { WcYesNo = value; }
    }

    /// <inheritdoc/>
    public Api.Enums.ELROTRA.GTTbxSearchMode UsePdm
    {
      get { return SearchMode; }
      set { SearchMode = value; }
    }

    public string UserConfigDir
    {
      get { return UserConfigDir_; }
      set
      {
        if (value == UserConfigDir) return;
        UserConfigDir_ = value;
      }
    }

    public string UserConfigPro
    {
      get { return UserConfigPro_; }
      set
      {
        if (value == UserConfigPro) return;
        UserConfigPro_ = value;
      }
    }

    public string UserConfigUi
    {
      get { return UserConfigUi_; }
      set
      {
        if (value == UserConfigUi) return;
        UserConfigUi_ = value;
      }
    }

    public string WcContext
    {
      get { return WcContext_; }
      set
      {
        if (value == WcContext) return;
        WcContext_ = value;
      }
    }

    /// <inheritdoc/>
    public Api.Enums.ELROTRA.GTElrotraWcContextType WcContextType
    {
      get { return WcContextType2; }
      set { WcContextType2 = value; }
    }

    /// <inheritdoc/>
    public global::Shared.Enums.ELROTRA.GTYesNo WcSetOnline
    {
      get { return SecondYesNo; }
      set { SecondYesNo = value; }
    }

    public string WcSrvName
    {
      get { return WcSrvName_; }
      set
      {
        if (value == WcSrvName) return;
        WcSrvName_ = value;
      }
    }

    public string WcSrvUrl
    {
      get { return WcSrvUrl_; }
      set
      {
        if (value == WcSrvUrl) return;
        WcSrvUrl_ = value;
      }
    }

    /// <inheritdoc/>
    public string WcWs
    {
      get { return WcWs_; }
      set
      {
        if (value == WcWs) return;
        WcWs_ = value;
      }
    }
    #endregion
    #region IGTSystemEnv - Impl

    /// <inheritdoc />
    public IGTCreoSystemEnvs SetToDefault()
    {
      // Changes nothing and returns the same instance, so the call can be chained.
      return this;
    }
    #endregion
    #region public
    /// <inheritdoc/>
    public int? StopWssize
    {
      get { return OptionalIntFive; }
      set { OptionalIntFive = value; }
    }
    /// <inheritdoc/>
    public global::Shared.Enums.ELROTRA.GTYesNo SyncOnDisconnect
    {
      get { return YesNoSix; }
      set { YesNoSix = value; }
    }
    /// <inheritdoc/>
    public Api.Enums.ELROTRA.GTPsfSyncType SyncProeKeys
    {
      get { return PsfSyncType; }
      set { PsfSyncType = value; }
    }
    #endregion
    #region internal
    /// <inheritdoc />
    protected override void ChangeSetting(string propertyName)
        {
          // Stays false while FetchData copies values in, so loading a record does not save it
          // again.
          if(!IsInit)
            return;

          // A change to IsValid itself never causes a save. Any other change saves only when
          // Validate passes.
          if (propertyName != nameof(IsValid) && Validate())
          {
            // Copies the selected license server id into the stored field first, so the saved
            // record matches the current selection.
            PTCDefaultLicServer = (int)LicServer.IntId;
            GTDataBase.GetInstance().Save(Database.Model.System.GTDabaseExtensions.AsInterface(this));
          }
        }
    /// <inheritdoc />
    protected override void Save(object sender, PropertyChangedEventArgs e)
        {
        }
    #endregion
    #region overrides

    /// <inheritdoc />
    public override bool Equals(object obj)
        {
            // Any object that does not implement IGTCreoSystemEnvs, including null, yields false.
            var sysEnv = obj as IGTCreoSystemEnvs;
            // Equality depends only on Id; other differing values do not matter.
            return sysEnv != null && Id == sysEnv.Id;
        }
    /// <inheritdoc />
    public void FetchData(long id, GTAccessGroupType type)
        {
          // If no record exists for id, the method returns early and IsInit stays false. Later
          // edits are then not saved by ChangeSetting.
          IsInit = false;
          var creoEnv = GTDataBase.GetInstance().GetSystemEnv<IGTCreoSystemEnvs>(id);
          if(creoEnv == null)
            return;
          #region StandardSystemEnv

          Id = creoEnv.Id;
          SystemEnvId = creoEnv.SystemEnvId;
          StandardSystemEnvs = creoEnv.StandardSystemEnvs;

          #endregion
          #region CreoEnv

          #region Paths

          ProeDir = creoEnv.ProeDir;
          ProeStdKey = creoEnv.ProeStdKey;
          ProeUserDir = creoEnv.ProeUserDir;
          Data = creoEnv.Data;
          #endregion
          #region Properties

          Lang = creoEnv.Lang;
          SyncProeKeys = creoEnv.SyncProeKeys;
          OnlyProjectKey = creoEnv.OnlyProjectKey;
          TrailDir = creoEnv.TrailDir;
          PlotConfigDir = creoEnv.PlotConfigDir;
          PlotFileDir = creoEnv.PlotFileDir;
          PtcWfRoot = creoEnv.PtcWfRoot;
          ConfigInHome = creoEnv.ConfigInHome;
          DelConfigProInText = creoEnv.DelConfigProInText;
          DelConfigSupInText = creoEnv.DelConfigSupInText;
          DelConfigUiInText = creoEnv.DelConfigUiInText;
          DelConfigProInHome = creoEnv.DelConfigProInHome;
          DelConfigUiInHome = creoEnv.DelConfigUiInHome;
          DelConfigProInStart = creoEnv.DelConfigProInStart;
          DelConfigUiInStart = creoEnv.DelConfigUiInStart;
          CopyConfigPro = creoEnv.CopyConfigPro;
          CopyConfigSup = creoEnv.CopyConfigSup;
          CopyConfigUi = creoEnv.CopyConfigUi;
          UserConfigDir = creoEnv.UserConfigDir;
          UserConfigPro = creoEnv.UserConfigPro;
          UserConfigUi = creoEnv.UserConfigUi;
          ConfigFileLocation = creoEnv.ConfigFileLocation;
          UiFileLocation = creoEnv.UiFileLocation;
          CopyConfVal = creoEnv.CopyConfVal;
          DeleteConfVal = creoEnv.DeleteConfVal;
          EnableStopBatches = creoEnv.EnableStopBatches;
          FilterCreoLang = creoEnv.FilterCreoLang;
          ShowLics = creoEnv.ShowLics;
          DupGroup = creoEnv.DupGroup;
          GetLicExtensions = creoEnv.GetLicExtensions;
          CalLicExtensions = creoEnv.CalLicExtensions;
          GetUsedBy = creoEnv.GetUsedBy;
          TimeoutFlexServer = creoEnv.TimeoutFlexServer;
          MaxHttpUpload = creoEnv.MaxHttpUpload;
          CompressWs = creoEnv.CompressWs;
          AutoReg = creoEnv.AutoReg;
          AutoRen = creoEnv.AutoRen;
          BrowserUrls = creoEnv.BrowserUrls;
          DelConfigProInAltPath = creoEnv.DelConfigProInAltPath;
          DelConfigUiInAltPath = creoEnv.DelConfigUiInAltPath;
          DelConfigSupInAltPath = creoEnv.DelConfigSupInAltPath;
          DisplayCreoSel = creoEnv.DisplayCreoSel;
          DisplayInvalidProjects = creoEnv.DisplayInvalidProjects;
          DisplayLangSel = creoEnv.DisplayLangSel;
          EnableWfKeys = creoEnv.EnableWfKeys;
          GtfcAdmin = creoEnv.GtfcAdmin;
          Mc = creoEnv.Mc;
          OptimizeActivex = creoEnv.OptimizeActivex;
          ProWtThreads = creoEnv.ProWtThreads;
          PTCDefaultLicServer = creoEnv.PTCDefaultLicServer;
          StopWssize = creoEnv.StopWssize;
          SyncOnDisconnect = creoEnv.SyncOnDisconnect;
          UsePdm = creoEnv.UsePdm;
          WcContext = creoEnv.WcContext;
          WcContextType = creoEnv.WcContextType;
          WcSetOnline = creoEnv.WcSetOnline;
          WcSrvName = creoEnv.WcSrvName;
          WcSrvUrl = creoEnv.WcSrvUrl;
          WcWs = creoEnv.WcWs;
          CreoAgentHome = creoEnv.CreoAgentHome;
          PtcWfCache = creoEnv.PtcWfCache;
          MaxLicBorrowDuration = creoEnv.MaxLicBorrowDuration;
          DefaultLicBorrowDuration = creoEnv.DefaultLicBorrowDuration;
          SyncBeforeProjectStart = creoEnv.SyncBeforeProjectStart;
          #endregion
          #region ValueProp

          var licHelper = new GTCreoDatabase();
          // PTCDefaultLicServer is a nullable int and is widened to a nullable long for the
          // lookup. The result is then matched by IntId against the list of license servers that
          // includes an empty entry.
          var licSrv = licHelper.GetPtcLicServerById(creoEnv.PTCDefaultLicServer == null ? (long?) null : (long)creoEnv.PTCDefaultLicServer);
          // set properties
          LicServer = Ioc.Default.GetService<GTCreoLicServerViewModel>()?.FetchForLoadedDatabase().LicServerWithEmpty.First(x => x.IntId == licSrv.IntId);
          ShowNewVersionNotification = creoEnv.ShowNewVersionNotification;
          AltPath = creoEnv.AltPath;
          UseAltPath = creoEnv.UseAltPath;
          #endregion
          #endregion
          #region Local
          // load Globals
          if (id == 1)
          {
            // Env 1 is the first env -> create new with defaults
            GlobalValues = new GTTblCreoSystemEnv().AsInterface();
            // Environment 1 holds the global values. When environment 1 itself is being edited,
            // the globals are a fresh default record rather than a copy of the stored one.
            GlobalValues.SetToDefault();
          }
          else
          { 
            // Every other environment compares against the stored environment 1.
            GlobalValues = GTDataBase.GetInstance().GetSystemEnv<IGTCreoSystemEnvs>(1);
          }
          var globalLicServerHelper = new GTCreoDatabase();
          // Resolves the global license server the same way as the local one, with a null id
          // passed as null.
          GlobalLicServer = globalLicServerHelper.GetPtcLicServerById(GlobalValues.PTCDefaultLicServer == null ? (long?)null : (long)GlobalValues.PTCDefaultLicServer);
          #endregion
          #region add tooltips

          // load tooltips
          InitToolTips(id == 1);
          #endregion
          // Set last, so saves resume only once every field and the tooltips are loaded.
          IsInit = true;
        }
    /// <inheritdoc />
    public override int GetHashCode()
        {
            // Hashes only Id, which matches Equals: two environments with the same Id land in the
            // same bucket.
            return Id.GetHashCode();
        }
    #endregion
    #region Command Methods

    private void ChangeAltPath()
    {
      // The dialog starts at the current AltPath, or at the user profile folder when AltPath is
      // null.
      var tmp = GTGenericProjectAdminViewModel.OpenFolderDialog(AltPath ?? Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), false);
      // A null result means the dialog was cancelled; the existing value is kept.
      if (tmp == null)
        return;
      // Assigning through the property raises the usual change handling, which saves the value
      // when the view model is initialized and valid.
      AltPath = tmp;
    }

    private void ChangeCreoAgentHome()
    {
      // Uses the same pattern as ChangeAltPath: it starts at the current value or the user
      // profile, and a cancelled dialog leaves CreoAgentHome unchanged.
      var tmp = GTGenericProjectAdminViewModel.OpenFolderDialog(CreoAgentHome ?? Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), false);
      if (tmp == null)
        return;
      CreoAgentHome = tmp;
    }
    private void ChangeDataFolder()
    {
      // The dialog always opens in the "parametric" data folder, whatever Data currently holds.
      var tmp = GTGenericProjectAdminViewModel.OpenFolderDialog(GTAppUtil.GetDataFolder("parametric"), false);
      if (tmp == null)
        return;
      // A folder inside the data folder is stored by its last name only, and any other folder by
      // its full path. For example, with data folder C:\D\parametric, choosing
      // C:\D\parametric\ProjA stores "ProjA", while choosing E:\Other stores "E:\Other".
      Data = tmp.StartsWith(GTAppUtil.GetDataFolder("parametric")) ? Path.GetFileName(tmp) : tmp;
    }

    private void ChangeFixedCreoPath()
    {
      // Starts at the current ProeDir or the user profile, and writes the chosen folder to ProeDir
      // unless the dialog is cancelled.
      var tmp = GTGenericProjectAdminViewModel.OpenFolderDialog(ProeDir ?? Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), false);
      if (tmp == null)
        return;
      ProeDir = tmp;
    }
    #endregion
  }
}
