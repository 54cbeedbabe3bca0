/*
 * Maps one row of TblSYSTEMCED onto IGTCedSystemEnvs. Id is the only value held directly on the
 * object; every other member is a pass-through property that reads and writes the same
 * per-instance GTCedSystemEnvAspect. A field initializer creates and initialises that aspect, so
 * it exists before any constructor body runs and before any property is touched. Equality and
 * hashing look at Id alone, and defaults are supplied by the aspect through the explicit
 * SetToDefault.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Database.Model.Templates.System;
using Shared.Enums.ELROTRA;
using App_CED.DApp.CoCreate.Enum;

namespace Shared.DB.Model
{
    /// <summary>
    /// Mapped to TblSYSTEMCED; the IGTCedSystemEnvs members keep their values in the aspect.
    /// </summary>
    [Table("TblSYSTEMCED")]
    public sealed class GTTblCedSystemEnv : IGTCedSystemEnvs
    {
        /// <summary>
        /// Id is the primary key and the only member backed by a field of this class instead of by
        /// the aspect.
        /// </summary>
        [Key]
        public long Id { get; set; }

        public override bool Equals(object obj)
        {
            // Any IGTCedSystemEnvs with the same Id counts as equal.
            return obj is IGTCedSystemEnvs other && Id == other.Id;
        }

        /// <summary>
        /// Hashes Id alone to match Equals, so two instances with the same Id but different
        /// settings land in the same hash bucket and count as the same entry in sets and
        /// dictionaries.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        /// <summary>
        /// Holds the values of the IGTCedSystemEnvs members below; created in the constructor.
        /// </summary>
        [NonSerialized]
        private readonly GTCedSystemEnvAspect aspect = CreateAspect();

        /// <summary>
        /// Called once per instance by the aspect field's initializer. RuntimeInitializeInstance
        /// runs before the aspect is stored, so the first property access already finds an
        /// initialised aspect.
        /// </summary>
        private static GTCedSystemEnvAspect CreateAspect()
        {
            var aspect = new GTCedSystemEnvAspect();
            aspect.RuntimeInitializeInstance();
            return aspect;
        }

        public GTYesNo AllowInteraction
        {
            get => aspect.AllowInteraction;
            set => aspect.AllowInteraction = value;
        }

        /// <summary>
        /// Nullable here, while other environments in the program may type the same setting
        /// differently; callers must handle null.
        /// </summary>
        public int? DefaultLicBorrowDuration
        {
            get => aspect.DefaultLicBorrowDuration;
            set => aspect.DefaultLicBorrowDuration = value;
        }

        public GTYesNo DelDefaultSettings
        {
            get => aspect.DelDefaultSettings;
            set => aspect.DelDefaultSettings = value;
        }

        public string DelFiles
        {
            get => aspect.DelFiles;
            set => aspect.DelFiles = value;
        }

        public GTYesNo DelPlotDefs
        {
            get => aspect.DelPlotDefs;
            set => aspect.DelPlotDefs = value;
        }

        public GTYesNo DelSolidPowerDir
        {
            get => aspect.DelSolidPowerDir;
            set => aspect.DelSolidPowerDir = value;
        }

        /// <summary>
        /// Explicit interface implementation, so DisplayLangSel can be read or set only through an
        /// IGTCedSystemEnvs reference, not through the class type.
        /// </summary>
        GTYesNo IGTCedSystemEnvs.DisplayLangSel
        {
            get => aspect.DisplayLangSel;
            set => aspect.DisplayLangSel = value;
        }

        /// <summary>
        /// Also explicit, so FilterLang is likewise reachable only through the interface.
        /// </summary>
        GTYesNo IGTCedSystemEnvs.FilterLang
        {
            get => aspect.FilterLang;
            set => aspect.FilterLang = value;
        }

        public GTYesNo GetUsedBy
        {
            get => aspect.GetUsedBy;
            set => aspect.GetUsedBy = value;
        }

        public GTYesNo HpglPlotten
        {
            get => aspect.HpglPlotten;
            set => aspect.HpglPlotten = value;
        }

        public string InstallDir
        {
            get => aspect.InstallDir;
            set => aspect.InstallDir = value;
        }

        public string JavaHome
        {
            get => aspect.JavaHome;
            set => aspect.JavaHome = value;
        }

        public string Lang
        {
            get => aspect.Lang;
            set => aspect.Lang = value;
        }

        public string LicenseServer
        {
            get => aspect.LicenseServer;
            set => aspect.LicenseServer = value;
        }

        public int? MaxLicBorrowDuration
        {
            get => aspect.MaxLicBorrowDuration;
            set => aspect.MaxLicBorrowDuration = value;
        }

        public string PlotFile
        {
            get => aspect.PlotFile;
            set => aspect.PlotFile = value;
        }

        public GTYesNo ShowLics
        {
            get => aspect.ShowLics;
            set => aspect.ShowLics = value;
        }

        public string SolidPowerParts
        {
            get => aspect.SolidPowerParts;
            set => aspect.SolidPowerParts = value;
        }

        public GTYesNo StoreLayoutFile
        {
            get => aspect.StoreLayoutFile;
            set => aspect.StoreLayoutFile = value;
        }

        public GTYesNo SyncBeforeProjectStart
        {
            get => aspect.SyncBeforeProjectStart;
            set => aspect.SyncBeforeProjectStart = value;
        }

        public string TimeoutLicServer
        {
            get => aspect.TimeoutLicServer;
            set => aspect.TimeoutLicServer = value;
        }

        public string TsProDir
        {
            get => aspect.TsProDir;
            set => aspect.TsProDir = value;
        }

        public GTCedPdm UsePdm
        {
            get => aspect.UsePdm;
            set => aspect.UsePdm = value;
        }

        public string UserDir
        {
            get => aspect.UserDir;
            set => aspect.UserDir = value;
        }

        public GTYesNo UseTsPro
        {
            get => aspect.UseTsPro;
            set => aspect.UseTsPro = value;
        }

        public string WgmHome
        {
            get => aspect.WgmHome;
            set => aspect.WgmHome = value;
        }

        public string WmdtDir
        {
            get => aspect.WmdtDir;
            set => aspect.WmdtDir = value;
        }

        public string WmdtDirCustom
        {
            get => aspect.WmdtDirCustom;
            set => aspect.WmdtDirCustom = value;
        }

        public string WmdtProfile
        {
            get => aspect.WmdtProfile;
            set => aspect.WmdtProfile = value;
        }

        public string WorkDir
        {
            get => aspect.WorkDir;
            set => aspect.WorkDir = value;
        }

        public GTYesNo WritePlotDefs
        {
            get => aspect.WritePlotDefs;
            set => aspect.WritePlotDefs = value;
        }

        /// <summary>
        /// The reference to the shared standard environment is kept in the aspect, like the plain
        /// settings.
        /// </summary>
        public IGTStandardSystemEnvs StandardSystemEnvs
        {
            get => aspect.StandardSystemEnvs;
            set => aspect.StandardSystemEnvs = value;
        }

        /// <summary>
        /// Unlike Id, SystemEnvId has no field on this class; its value lives only in the aspect.
        /// </summary>
        public long SystemEnvId
        {
            get => aspect.SystemEnvId;
            set => aspect.SystemEnvId = value;
        }

        /// <summary>
        /// Reachable only through IGTHasDefaults&lt;IGTCedSystemEnvs&gt;. It forwards to the
        /// aspect's own implementation and returns whatever that returns, which need not be this
        /// instance.
        /// </summary>
        IGTCedSystemEnvs IGTHasDefaults<IGTCedSystemEnvs>.SetToDefault() => ((IGTHasDefaults<IGTCedSystemEnvs>)aspect).SetToDefault();
    }
}
