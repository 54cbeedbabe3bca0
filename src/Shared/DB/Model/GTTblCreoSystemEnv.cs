/*
 * Maps one row of TblSYSTEMCREO to an object whose Id is its own, while every IGTCreoSystemEnvs
 * value lives in a GTCreoSystemEnvsAspect created for each instance. Each property forwards its
 * get and set straight to that aspect, so the entity keeps no copy and adds no check, conversion
 * or default of its own. The aspect is built and initialized by a field initializer before any
 * constructor body runs, so every property is usable from the moment the object exists. Equality
 * and hashing look at Id only, never at the forwarded values.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Database.Model.Templates.System;
using Shared.Enums.ELROTRA;
using Api.Enums.ELROTRA;

namespace Shared.DB.Model
{
    /// <summary>
    /// Mapped to TblSYSTEMCREO; the IGTCreoSystemEnvs members keep their values in the aspect.
    /// </summary>
    [Table("TblSYSTEMCREO")]
    public sealed class GTTblCreoSystemEnv : IGTCreoSystemEnvs
    {
        /// <summary>
        /// Id is the table key and the only value this class holds directly. Equals and GetHashCode
        /// rest on it, while SystemEnvId further down is a separate value kept in the aspect.
        /// </summary>
        [Key]
        public long Id { get; set; }

        /// <summary>
        /// Settings never take part in the comparison. Two instances with different values but the
        /// same Id are equal, and so are two new instances that both still have Id 0.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Any IGTCreoSystemEnvs with the same Id counts as equal.
            return obj is IGTCreoSystemEnvs other && Id == other.Id;
        }

        public override int GetHashCode()
        {
            // This matches Equals by hashing Id alone, so Id must not change while the instance is
            // a key in a hashed collection.
            return Id.GetHashCode();
        }

        /// <summary>
        /// Holds the values of the IGTCreoSystemEnvs members below; created in the constructor.
        /// </summary>
        [NonSerialized]
        private readonly GTCreoSystemEnvsAspect aspect = CreateAspect();

        /// <summary>
        /// This runs once for each new instance through the aspect field's initializer, so no two
        /// entities share an aspect and no property can be read before the aspect exists. The field
        /// is readonly, so the aspect cannot be replaced after construction.
        /// </summary>
        private static GTCreoSystemEnvsAspect CreateAspect()
        {
            var aspect = new GTCreoSystemEnvsAspect();
            // RuntimeInitializeInstance is called before the aspect is handed back, so the entity
            // only ever sees an aspect on which it has already run.
            aspect.RuntimeInitializeInstance();
            return aspect;
        }

        /// <summary>
        /// Strings pass through unchanged: null, empty or white-space values reach the aspect as
        /// given, and the getter returns whatever the aspect holds at the time of the call.
        /// </summary>
        public string AltPath
        {
            // Every getter and setter reads or writes the aspect at call time, so a value set
            // through one property is seen at once through the interface and by anything else
            // holding this instance.
            get => aspect.AltPath;
            set => aspect.AltPath = value;
        }

        /// <summary>
        /// GTYesNo values are stored as they come. C# lets any integer be cast to an enum, and
        /// nothing here rejects a number that names no member.
        /// </summary>
        public GTYesNo AutoReg
        {
            get => aspect.AutoReg;
            set => aspect.AutoReg = value;
        }

        public GTYesNo AutoRen
        {
            get => aspect.AutoRen;
            set => aspect.AutoRen = value;
        }

        public string BrowserUrls
        {
            get => aspect.BrowserUrls;
            set => aspect.BrowserUrls = value;
        }

        public GTYesNo CalLicExtensions
        {
            get => aspect.CalLicExtensions;
            set => aspect.CalLicExtensions = value;
        }

        public GTYesNo CompressWs
        {
            get => aspect.CompressWs;
            set => aspect.CompressWs = value;
        }

        /// <summary>
        /// Like the other enum-typed properties, this one has no fallback of its own, and a value
        /// set here is read back from the aspect unchanged.
        /// </summary>
        public GTConfigFileLocation ConfigFileLocation
        {
            get => aspect.ConfigFileLocation;
            set => aspect.ConfigFileLocation = value;
        }

        public GTYesNo ConfigInHome
        {
            get => aspect.ConfigInHome;
            set => aspect.ConfigInHome = value;
        }

        public GTYesNo CopyConfigPro
        {
            get => aspect.CopyConfigPro;
            set => aspect.CopyConfigPro = value;
        }

        public GTYesNo CopyConfigSup
        {
            get => aspect.CopyConfigSup;
            set => aspect.CopyConfigSup = value;
        }

        public GTYesNo CopyConfigUi
        {
            get => aspect.CopyConfigUi;
            set => aspect.CopyConfigUi = value;
        }

        public GTYesNo CopyConfVal
        {
            get => aspect.CopyConfVal;
            set => aspect.CopyConfVal = value;
        }

        public string CreoAgentHome
        {
            get => aspect.CreoAgentHome;
            set => aspect.CreoAgentHome = value;
        }

        public string Data
        {
            get => aspect.Data;
            set => aspect.Data = value;
        }

        /// <summary>
        /// This is nullable, so the aspect can hold no number at all and readers must handle null
        /// before using the value. No range or sign check is made here.
        /// </summary>
        public int? DefaultLicBorrowDuration
        {
            get => aspect.DefaultLicBorrowDuration;
            set => aspect.DefaultLicBorrowDuration = value;
        }

        public GTYesNo DelConfigProInAltPath
        {
            get => aspect.DelConfigProInAltPath;
            set => aspect.DelConfigProInAltPath = value;
        }

        public GTYesNo DelConfigProInHome
        {
            get => aspect.DelConfigProInHome;
            set => aspect.DelConfigProInHome = value;
        }

        public GTYesNo DelConfigProInStart
        {
            get => aspect.DelConfigProInStart;
            set => aspect.DelConfigProInStart = value;
        }

        public GTYesNo DelConfigProInText
        {
            get => aspect.DelConfigProInText;
            set => aspect.DelConfigProInText = value;
        }

        public GTYesNo DelConfigSupInAltPath
        {
            get => aspect.DelConfigSupInAltPath;
            set => aspect.DelConfigSupInAltPath = value;
        }

        public GTYesNo DelConfigSupInText
        {
            get => aspect.DelConfigSupInText;
            set => aspect.DelConfigSupInText = value;
        }

        public GTYesNo DelConfigUiInAltPath
        {
            get => aspect.DelConfigUiInAltPath;
            set => aspect.DelConfigUiInAltPath = value;
        }

        public GTYesNo DelConfigUiInHome
        {
            get => aspect.DelConfigUiInHome;
            set => aspect.DelConfigUiInHome = value;
        }

        public GTYesNo DelConfigUiInStart
        {
            get => aspect.DelConfigUiInStart;
            set => aspect.DelConfigUiInStart = value;
        }

        public GTYesNo DelConfigUiInText
        {
            get => aspect.DelConfigUiInText;
            set => aspect.DelConfigUiInText = value;
        }

        public GTYesNo DeleteConfVal
        {
            get => aspect.DeleteConfVal;
            set => aspect.DeleteConfVal = value;
        }

        public GTYesNo DisplayCreoSel
        {
            get => aspect.DisplayCreoSel;
            set => aspect.DisplayCreoSel = value;
        }

        public GTDisplayProjects DisplayInvalidProjects
        {
            get => aspect.DisplayInvalidProjects;
            set => aspect.DisplayInvalidProjects = value;
        }

        public GTYesNo DisplayLangSel
        {
            get => aspect.DisplayLangSel;
            set => aspect.DisplayLangSel = value;
        }

        public GTYesNo DupGroup
        {
            get => aspect.DupGroup;
            set => aspect.DupGroup = value;
        }

        public GTYesNo EnableStopBatches
        {
            get => aspect.EnableStopBatches;
            set => aspect.EnableStopBatches = value;
        }

        public GTYesNo EnableWfKeys
        {
            get => aspect.EnableWfKeys;
            set => aspect.EnableWfKeys = value;
        }

        public GTYesNo FilterCreoLang
        {
            get => aspect.FilterCreoLang;
            set => aspect.FilterCreoLang = value;
        }

        public GTYesNo GetLicExtensions
        {
            get => aspect.GetLicExtensions;
            set => aspect.GetLicExtensions = value;
        }

        public GTYesNo GetUsedBy
        {
            get => aspect.GetUsedBy;
            set => aspect.GetUsedBy = value;
        }

        /// <summary>
        /// Because this is implemented explicitly, it can only be reached through an
        /// IGTCreoSystemEnvs reference, not through a GTTblCreoSystemEnv variable. It still reads
        /// and writes the aspect like its public neighbours.
        /// </summary>
        GTYesNo IGTCreoSystemEnvs.GtfcAdmin
        {
            get => aspect.GtfcAdmin;
            set => aspect.GtfcAdmin = value;
        }

        public GTCreoLangId Lang
        {
            get => aspect.Lang;
            set => aspect.Lang = value;
        }

        public int? MaxHttpUpload
        {
            get => aspect.MaxHttpUpload;
            set => aspect.MaxHttpUpload = value;
        }

        /// <summary>
        /// This is set independently of DefaultLicBorrowDuration, and this class relates the two in
        /// no way.
        /// </summary>
        public int? MaxLicBorrowDuration
        {
            get => aspect.MaxLicBorrowDuration;
            set => aspect.MaxLicBorrowDuration = value;
        }

        public string Mc
        {
            get => aspect.Mc;
            set => aspect.Mc = value;
        }

        public GTYesNo OnlyProjectKey
        {
            get => aspect.OnlyProjectKey;
            set => aspect.OnlyProjectKey = value;
        }

        public GTYesNo OptimizeActivex
        {
            get => aspect.OptimizeActivex;
            set => aspect.OptimizeActivex = value;
        }

        public string PlotConfigDir
        {
            get => aspect.PlotConfigDir;
            set => aspect.PlotConfigDir = value;
        }

        public string PlotFileDir
        {
            get => aspect.PlotFileDir;
            set => aspect.PlotFileDir = value;
        }

        public string ProeDir
        {
            get => aspect.ProeDir;
            set => aspect.ProeDir = value;
        }

        public string ProeStdKey
        {
            get => aspect.ProeStdKey;
            set => aspect.ProeStdKey = value;
        }

        public string ProeUserDir
        {
            get => aspect.ProeUserDir;
            set => aspect.ProeUserDir = value;
        }

        /// <summary>
        /// Zero, negative and null values are all passed to the aspect as given.
        /// </summary>
        public int? ProWtThreads
        {
            get => aspect.ProWtThreads;
            set => aspect.ProWtThreads = value;
        }

        public int? PTCDefaultLicServer
        {
            get => aspect.PTCDefaultLicServer;
            set => aspect.PTCDefaultLicServer = value;
        }

        public string PtcWfCache
        {
            get => aspect.PtcWfCache;
            set => aspect.PtcWfCache = value;
        }

        public string PtcWfRoot
        {
            get => aspect.PtcWfRoot;
            set => aspect.PtcWfRoot = value;
        }

        public GTYesNo ShowLics
        {
            get => aspect.ShowLics;
            set => aspect.ShowLics = value;
        }

        public GTYesNo ShowNewVersionNotification
        {
            get => aspect.ShowNewVersionNotification;
            set => aspect.ShowNewVersionNotification = value;
        }

        /// <summary>
        /// As with the other int? properties, no unit, range or sign is applied or checked here.
        /// </summary>
        public int? StopWssize
        {
            get => aspect.StopWssize;
            set => aspect.StopWssize = value;
        }

        public GTYesNo SyncBeforeProjectStart
        {
            get => aspect.SyncBeforeProjectStart;
            set => aspect.SyncBeforeProjectStart = value;
        }

        public GTYesNo SyncOnDisconnect
        {
            get => aspect.SyncOnDisconnect;
            set => aspect.SyncOnDisconnect = value;
        }

        public GTPsfSyncType SyncProeKeys
        {
            get => aspect.SyncProeKeys;
            set => aspect.SyncProeKeys = value;
        }

        public int? TimeoutFlexServer
        {
            get => aspect.TimeoutFlexServer;
            set => aspect.TimeoutFlexServer = value;
        }

        public string TrailDir
        {
            get => aspect.TrailDir;
            set => aspect.TrailDir = value;
        }

        public GTUiFileLocation UiFileLocation
        {
            get => aspect.UiFileLocation;
            set => aspect.UiFileLocation = value;
        }

        public GTYesNo UseAltPath
        {
            get => aspect.UseAltPath;
            set => aspect.UseAltPath = value;
        }

        /// <summary>
        /// The type is GTTbxSearchMode, not GTYesNo, and it is forwarded like the rest with no
        /// translation between types.
        /// </summary>
        public GTTbxSearchMode UsePdm
        {
            get => aspect.UsePdm;
            set => aspect.UsePdm = value;
        }

        public string UserConfigDir
        {
            get => aspect.UserConfigDir;
            set => aspect.UserConfigDir = value;
        }

        public string UserConfigPro
        {
            get => aspect.UserConfigPro;
            set => aspect.UserConfigPro = value;
        }

        public string UserConfigUi
        {
            get => aspect.UserConfigUi;
            set => aspect.UserConfigUi = value;
        }

        public string WcContext
        {
            get => aspect.WcContext;
            set => aspect.WcContext = value;
        }

        public GTElrotraWcContextType WcContextType
        {
            get => aspect.WcContextType;
            set => aspect.WcContextType = value;
        }

        public GTYesNo WcSetOnline
        {
            get => aspect.WcSetOnline;
            set => aspect.WcSetOnline = value;
        }

        public string WcSrvName
        {
            get => aspect.WcSrvName;
            set => aspect.WcSrvName = value;
        }

        public string WcSrvUrl
        {
            get => aspect.WcSrvUrl;
            set => aspect.WcSrvUrl = value;
        }

        public string WcWs
        {
            get => aspect.WcWs;
            set => aspect.WcWs = value;
        }

        /// <summary>
        /// This is typed as an interface, so any IGTStandardSystemEnvs implementation can be
        /// assigned, and null is not refused here.
        /// </summary>
        public IGTStandardSystemEnvs StandardSystemEnvs
        {
            get => aspect.StandardSystemEnvs;
            set => aspect.StandardSystemEnvs = value;
        }

        /// <summary>
        /// This is not the key. Equals and GetHashCode ignore it, so two instances with the same
        /// SystemEnvId but different Ids are unequal.
        /// </summary>
        public long SystemEnvId
        {
            get => aspect.SystemEnvId;
            set => aspect.SystemEnvId = value;
        }

        /// <summary>
        /// The returned IGTCreoSystemEnvs is whatever the aspect's own SetToDefault gives back.
        /// This method does not substitute the entity itself, so callers that need the entity must
        /// keep their own reference.
        /// </summary>
        IGTCreoSystemEnvs IGTHasDefaults<IGTCreoSystemEnvs>.SetToDefault() => ((IGTHasDefaults<IGTCreoSystemEnvs>)aspect).SetToDefault();
    }
}
