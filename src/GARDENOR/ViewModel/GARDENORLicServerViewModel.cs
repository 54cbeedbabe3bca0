/*
 * View model for one license server record per system environment, used for editing. FetchData
 * loads the record into the properties while IsInit is off, then sets IsInit. After that,
 * ChangeSetting copies edits back into TblLicServer, but only when Validate passes.
 */
using Shared.DB.Model;
using Shared.Enums.ELROTRA;
using GARDENOR.Shared.ViewModel;
using PostSharp.Patterns.Model;
using static Shared.Extensions.GTExtensions;
using GARDENOR.Shared.DB;
using Shared.i18n;

namespace GARDENOR.ViewModel {
  [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
  public class GARDENORLicServerViewModel : GTAbstractGardenorLicServerViewModel {

    public bool Active { get; set; }

    public string Comment { get; set; }

    public override string Error { get { return string.Empty; } }

    public string GlobalMainServers { get; set; }

    public long Id { get; set; }

    /// <summary>
    /// Returns the required message only for MainServers on an active environment 1 with empty
    /// servers. For example, an active environment 2 with empty servers gives null.
    /// </summary>
    public override string this[string columnName] {
      get {
        return
          Active && columnName == "MainServers"
            ? MainServers.IsEmpty() && SystemEnvId == 1
                ? GTLangUtil.GetTranslation("Validation_Required") : null
            : null;
      }
    }

    public string MainServers { get; set; }

    public long SystemEnvId { get; set; }

    protected override void ChangeSetting(string propertyName) {
      // Skips writes while FetchData fills the properties.
      if (!IsInit) return;
      // Changes to IsValid itself, which Validate sets, are ignored here.
      if (propertyName != nameof(IsValid) && Validate()) {
        TblLicServer.Active = Active ? GTYesNo.Yes : GTYesNo.No;
        TblLicServer.Comment = Comment;
        TblLicServer.MainServers = MainServers;
      }
    }

    public void FetchData(long id) {
      IsInit = false;
      // With no stored record, a new one keyed by id is used.
      TblLicServer = GTDataBase.GetInstance().GetGardenorLicServer(id) ?? new GARDENORLicServer { SystemEnvId = id };
      Active = TblLicServer.Active == GTYesNo.Yes;
      Comment = TblLicServer.Comment;
      MainServers = TblLicServer.MainServers;
      SystemEnvId = TblLicServer.SystemEnvId;
      Id = TblLicServer.Id;
      var global = new GARDENORLicServer();
      global.SetToDefault();
      // Environment 1 shows defaults as its global servers. Others use record 1, or defaults if it
      // is missing.
      if (id != 1) global = GTDataBase.GetInstance().GetGardenorLicServer(1) ?? global;
      GlobalMainServers = global.MainServers;
      IsInit = true;
    }

    private bool Validate() {
      IsValid = true;
      // Like the indexer message, this blocks writing only for environment 1.
      if (Active) if (MainServers.IsEmpty() && SystemEnvId == 1) IsValid = false;
      return IsValid;
    }
  }
}
