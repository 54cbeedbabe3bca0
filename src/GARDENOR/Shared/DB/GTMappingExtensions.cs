/*
 * Fills unset settings of per-application project records from their system-environment defaults,
 * and converts groups, members and projects into the simple DTOs used for listing. Each merge
 * method changes the target it is given and returns that same instance, and a null source leaves
 * the target as it was. A field counts as unset when it is empty, GTYesNo.Inherit, or a sentinel
 * number, and only unset fields take the source value. MergeSystemEnvs does the same for any type
 * by reflection, leaving the per-type unset test to SetProperty. The simple converters throw
 * ArgumentNullException on a null input.
 */
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DB.DTO;
using Shared.DB.DTO;
using Shared.DB.Model;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using System;
using System.Linq;
using System.Reflection;

namespace GARDENOR.Shared.DB
{
    public static class GTMappingExtensions
    {
        /// <summary>
        /// Maps through the global AutoMapper configuration, which must hold S to T.
        /// </summary>
        public static T MapTo<S, T>(this S source) => GTGlobals.Mapper.Map<S, T>(source);

        #region AutoCAD Full Merge

        /// <summary>
        /// Fills AutoCAD project fields from the system environment only where the project's value
        /// is empty, or Inherit for the sync flag, so values already set on the project win. The
        /// project's DataDir is filled from the source's Data property. For example, an empty
        /// DataDir takes the source's Data value, while a set InstallDir stays.
        /// </summary>
        public static IGTAcadProject AutoCadMergeWithSysEnv(this IGTAcadProject target, IGTAcadSystemEnvs source)
        {
            if (source is null) return target;

            target.InstallDir = target.InstallDir.IsEmpty() ? source.InstallDir : target.InstallDir;
            target.SyncBeforeProjectStart =
                target.SyncBeforeProjectStart == GTYesNo.Inherit
                    ? source.SyncBeforeProjectStart
                    : target.SyncBeforeProjectStart;

            target.DataDir = target.DataDir.IsEmpty() ? source.Data : target.DataDir;
            target.StartupFolder =
                target.StartupFolder.IsEmpty() ? source.StartupFolder : target.StartupFolder;

            return target;
        }
        #endregion

        #region Modeling Full Merge

        /// <summary>
        /// Uses the same precedence as the AutoCAD merge. Text fields such as Lang and
        /// TimeoutLicServer fall back when IsEmpty reports them empty, and LicServer is filled from
        /// the source's LicenseServer. The three yes/no flags fall back only from Inherit; a stored
        /// Yes or No is kept.
        /// </summary>
        public static GTTblCedProjectDTO CedMergeWithSysEnv(this GTTblCedProjectDTO target, IGTCedSystemEnvs source)
        {
            if (source is null) return target;

            target.InstallDir = target.InstallDir.IsEmpty() ? source.InstallDir : target.InstallDir;
            target.SyncBeforeProjectStart =
                target.SyncBeforeProjectStart == GTYesNo.Inherit
                    ? source.SyncBeforeProjectStart
                    : target.SyncBeforeProjectStart;

            target.UserDir = target.UserDir.IsEmpty() ? source.UserDir : target.UserDir;
            target.Lang = target.Lang.IsEmpty() ? source.Lang : target.Lang;
            target.LicServer = target.LicServer.IsEmpty() ? source.LicenseServer : target.LicServer;
            target.TimeoutLicServer = target.TimeoutLicServer.IsEmpty()
                ? source.TimeoutLicServer
                : target.TimeoutLicServer;
            target.ShowLics = target.ShowLics == GTYesNo.Inherit ? source.ShowLics : target.ShowLics;
            target.GetUsedBy = target.GetUsedBy == GTYesNo.Inherit ? source.GetUsedBy : target.GetUsedBy;
            target.WorkDir = target.WorkDir.IsEmpty() ? source.WorkDir : target.WorkDir;


            return target;
        }
        #endregion

        #region Inventor Full Merge

        /// <summary>
        /// Here Lang counts as unset at 0. SyncBeforeProjectStart is a nullable short: both null
        /// and the short value of Inherit take the source flag cast to short, while any other
        /// stored value is kept.
        /// </summary>
        public static IGTInvProject InventorMergeWithSysEnv(this IGTInvProject target, IGTInvSystemEnvs source)
        {
            if (source is null) return target;

            target.InstallDir = target.InstallDir.IsEmpty() ? source.InstallDir : target.InstallDir;
            target.Lang = target.Lang == 0 ? source.Lang : target.Lang;
            target.SyncBeforeProjectStart = target.SyncBeforeProjectStart is null or (short)GTYesNo.Inherit
                ? (short)source.SyncBeforeProjectStart
                : target.SyncBeforeProjectStart;
            target.DataDir = target.DataDir.IsEmpty() ? source.Data : target.DataDir;
            target.StartupFolder = target.StartupFolder.IsEmpty() ? source.StartupFolder : target.StartupFolder;
            target.ContentCenterDir = target.ContentCenterDir.IsEmpty()
                ? source.ContentCenterDir
                : target.ContentCenterDir;

            return target;
        }

        #endregion

        #region SolidWorks Full Merge

        /// <summary>
        /// Follows the same rules as the Inventor merge, without the content-center folder.
        /// </summary>
        public static IGTSwxProject SolidWorksMergeWithSysEnv(this IGTSwxProject target, IGTSwxSystemEnvs source)
        {
            if (source is null) return target;

            target.InstallDir = target.InstallDir.IsEmpty() ? source.InstallDir : target.InstallDir;
            target.Lang = target.Lang == 0 ? source.Lang : target.Lang;
            target.SyncBeforeProjectStart = target.SyncBeforeProjectStart is null or (short)GTYesNo.Inherit
                ? (short)source.SyncBeforeProjectStart
                : target.SyncBeforeProjectStart;
            target.DataDir = target.DataDir.IsEmpty() ? source.Data : target.DataDir;
            target.StartupFolder = target.StartupFolder.IsEmpty() ? source.StartupFolder : target.StartupFolder;

            return target;
        }
        #endregion

        #region Generic Merge for Sysenv
        /// <summary>
        /// Copies each public property that is readable and writable on the declared type TI, read
        /// through typeof rather than the runtime type, from source onto target. Properties whose
        /// source value is null are skipped, so a missing default never clears the target.
        /// SetProperty decides, by the value's type, whether a non-null value replaces the target's
        /// value. The target is changed in place and returned.
        /// </summary>
        public static TI MergeSystemEnvs<TI>(this TI target, TI source)
        {
            Type t = typeof(TI);
            var props = t.GetProperties().Where(prop => prop.CanRead && prop.CanWrite);

            foreach (var prop in props)
            {
                var val = prop.GetValue(source, null);
                if (val is null) continue;

                SetProperty(target, prop, val);
            }

            return target;
        }
        #endregion

        #region Creo Full Merge

        /// <summary>
        /// Creo merge. It fills the base fields first, then the ELROTRA block, then the TXT block.
        /// </summary>
        public static GTCreoProjectDto MergeWithSysEnv(this GTCreoProjectDto target, IGTCreoSystemEnvs source)
        {
            if (source is null) return target;

            // TbxSearchMode counts as unset at 0 and falls back to the source's UsePdm value.
            target.TbxSearchMode = target.TbxSearchMode == 0 ? source.UsePdm : target.TbxSearchMode;
            target.CreoAgentHome = target.CreoAgentHome.IsEmpty() ? source.CreoAgentHome : target.CreoAgentHome;
            target.PtcWfCache = target.PtcWfCache.IsEmpty() ? source.PtcWfCache : target.PtcWfCache;
            target.PtcWfRoot = target.PtcWfRoot.IsEmpty() ? source.PtcWfRoot : target.PtcWfRoot;
            target.TxtProeDir = target.TxtProeDir.IsEmpty() ? source.ProeDir : target.TxtProeDir;
            // TxtLangId counts as unset when it is empty or "0". It then takes the decimal text of
            // the source language's integer value; for example, a language whose integer value is
            // 3 gives "3".
            target.TxtLangId = target.TxtLangId.IsEmpty() || target.TxtLangId == "0" ? ((int)source.Lang).ToString() : target.TxtLangId;

            #region ELROTRA

            MergeElrotraSettings(target, source);

            #endregion

            #region TXT


            target.TbxAdmin = target.TbxAdmin == GTYesNo.Inherit ? source.GtfcAdmin : target.TbxAdmin;
            target.SyncBeforeProjectStart =
                target.SyncBeforeProjectStart == GTYesNo.Inherit
                    ? source.SyncBeforeProjectStart
                    : target.SyncBeforeProjectStart;
            // Borrow durations are kept only when present and positive. Null, 0 or negative values
            // take the source value, which may itself be null.
            target.MaxLicBorrowDuration = target.MaxLicBorrowDuration is not null and > 0
                ? target.MaxLicBorrowDuration
                : source.MaxLicBorrowDuration;
            // The license server is kept when present and non-zero; otherwise the source value is
            // converted to long?, and a null source stays null. Example: target 0 and source 5
            // give 5, while target null and source null stay null.
            target.PtcDefaultLicServer =
                target.PtcDefaultLicServer is not null and not 0
                    ? target.PtcDefaultLicServer
                    : (source.PTCDefaultLicServer is null ? (long?)null : (long)source.PTCDefaultLicServer);
            target.DefaultLicBorrowDuration = target.DefaultLicBorrowDuration is not null and > 0
                ? target.DefaultLicBorrowDuration
                : source.DefaultLicBorrowDuration;

            // A stored Creo language of 0 counts as unset and takes source.Lang. If reading or
            // writing the language throws, the catch sets GTCreoLangId.System instead.
            try
            {
                target.SetCreoLang(target.GetCreoLang() == 0 ? source.Lang : target.GetCreoLang());
            }
            catch
            {
                target.SetCreoLang(Api.Enums.ELROTRA.GTCreoLangId.System);
            }

            // The TXT fallbacks run last, after the base fields and the language above are
            // settled.
            MergeTxtSettings(target, source);

            #endregion

            return target;
        }

        /// <summary>
        /// Fills the ELROTRA yes/no flags from Inherit, the Wc text fields from empty, and
        /// WcContextType from 0.
        /// </summary>
        private static void MergeElrotraSettings(GTCreoProjectDto target, IGTCreoSystemEnvs source)
        {
            target.ElrotraAutoReg = target.ElrotraAutoReg == GTYesNo.Inherit ? source.AutoReg : target.ElrotraAutoReg;
            target.ElrotraAutoRen = target.ElrotraAutoRen == GTYesNo.Inherit ? source.AutoRen : target.ElrotraAutoRen;
            // Reduces the source sync type to yes or no: No stays No and every other GTPsfSyncType
            // value becomes Yes. The result is used only when the target flag is Inherit.
            GTYesNo sync = source.SyncProeKeys == Api.Enums.ELROTRA.GTPsfSyncType.No ? GTYesNo.No : GTYesNo.Yes;
            target.ElrotraSyncProekeys = target.ElrotraSyncProekeys == GTYesNo.Inherit ? sync : target.ElrotraSyncProekeys;

            target.ElrotraWcContext = target.ElrotraWcContext.IsEmpty() ? source.WcContext : target.ElrotraWcContext;
            // ElrotraWcContextType counts as unset when its value is 0.
            target.ElrotraWcContextType = target.ElrotraWcContextType == 0 ? source.WcContextType : target.ElrotraWcContextType;
            target.ElrotraWcSetOnline = target.ElrotraWcSetOnline == GTYesNo.Inherit ? source.WcSetOnline : target.ElrotraWcSetOnline;
            target.ElrotraWcSrvName = target.ElrotraWcSrvName.IsEmpty() ? source.WcSrvName : target.ElrotraWcSrvName;
            target.ElrotraWcSrvUrl = target.ElrotraWcSrvUrl.IsEmpty() ? source.WcSrvUrl : target.ElrotraWcSrvUrl;
            target.ElrotraWcWs = target.ElrotraWcWs.IsEmpty() ? source.WcWs : target.ElrotraWcWs;
        }

        /// <summary>
        /// Fills the remaining TXT text fields from the source when they are empty. ProeStdKey
        /// feeds TxtProeKey, and Data feeds TxtElrotraData.
        /// </summary>
        private static void MergeTxtSettings(GTCreoProjectDto target, IGTCreoSystemEnvs source)
        {
            target.TxtLangId = target.TxtLangId.IsEmpty() ? ((int)source.Lang).ToString() : target.TxtLangId;
            target.TxtProeKey = target.TxtProeKey.IsEmpty() ? source.ProeStdKey : target.TxtProeKey;
            target.TxtProeDir = target.TxtProeDir.IsEmpty() ? source.ProeDir : target.TxtProeDir;
            target.TxtProeUserDir = target.TxtProeUserDir.IsEmpty() ? source.ProeUserDir : target.TxtProeUserDir;
            target.TxtElrotraData = target.TxtElrotraData.IsEmpty() ? source.Data : target.TxtElrotraData;
        }
        #endregion

        #region Simple Groups and Projects

        /// <summary>
        /// Builds an entry of type User. The last constructor argument, which the unit overload
        /// fills with UnitTyp, stays empty here.
        /// </summary>
        public static GTSimpleGroupDto ToSimpleGroup(this GTUserGroupEntity g)
        {
            if (g is null) throw new ArgumentNullException(nameof(g));

            return new GTSimpleGroupDto(g.TxtUserGroupName, g.TxtComment, g.BlnLocked, g.IntSystemEnvId,
                g.IntUserGroupId, GTGroupType.User, string.Empty);
        }

        public static GTSimpleGroupDto ToSimpleGroup(this GTUnitDto g)
        {
            if (g is null) throw new ArgumentNullException(nameof(g));

            return new GTSimpleGroupDto(g.TxtUnitName, g.TxtComment, g.BlnLocked, g.IntSysEnvId,
                g.IntId, GTGroupType.Unit, g.UnitTyp);
        }

        public static GTSimpleGroupDto ToSimpleGroup(this GTComputerGroupEntity g)
        {
            if (g is null) throw new ArgumentNullException(nameof(g));

            return new GTSimpleGroupDto(g.TxtComputerGroupName, g.TxtComment, g.BlnLocked, g.IntSystemEnvId,
                g.IntComputerGroupId, GTGroupType.Computer, string.Empty);
        }

        /// <summary>
        /// Computers have no alias or e-mail, so those slots are empty strings and the admin flag
        /// is always false. The id argument defaults to -1 and is passed next to the computer's own
        /// IntComputerId; groupName is passed on as given.
        /// </summary>
        public static GTSimpleGroupEntryDto ToSimpleGroupEntry(this GTComputerEntity g, string groupName, long id = -1)
        {
            if (g is null) throw new ArgumentNullException(nameof(g));

            return new GTSimpleGroupEntryDto(g.TxtComputerName, "", "", "", g.TxtComment, "",
                g.BlnLocked == GTYesNo.Yes, false, GTGroupType.Computer, g.IntComputerId, id, groupName);
        }

        /// <summary>
        /// Users store lock and admin as numbers, and only exactly 1 counts as true. So 0 or any
        /// other value gives false.
        /// </summary>
        public static GTSimpleGroupEntryDto ToSimpleGroupEntry(this GTUserEntity g, string groupName, long id = -1)
        {
            if (g is null) throw new ArgumentNullException(nameof(g));

            return new GTSimpleGroupEntryDto(g.TxtUserName, g.TxtElrotraAlias, g.TxtElrotraAliasShort, g.TxtElrotraAliasLong,
                g.TxtComment, g.TxtEmail, g.BlnLocked == 1, g.GardenorAdmin == 1, GTGroupType.User, g.IntUserId, id,
                groupName);
        }

        /// <summary>
        /// Each ToSimpleProject overload tags its result with its application's JalleMexType. The
        /// Creo DTO passes BlnLocked and BlnUseGroups as they are, while the other overloads turn
        /// GTYesNo flags into bool.
        /// </summary>
        public static GTSimpleProjectDto ToSimpleProject(this GTCreoProjectDto g, string groupName = "", long id = -1)
        {
            if (g is null) throw new ArgumentNullException(nameof(g));

            return new GTSimpleProjectDto(g.TxtApplProiName, g.TxtComment, g.BlnLocked, g.BlnUseGroups,
                JalleMexType.Creo, g.IntProjectId, id, groupName);
        }

        public static GTSimpleProjectDto ToSimpleProject(this GTTblCedProjectDTO g, string groupName = "", long id = -1)
        {
            if (g is null) throw new ArgumentNullException(nameof(g));

            // Only GTYesNo.Yes counts as true; No and Inherit both give false.
            return new GTSimpleProjectDto(g.DisplayName, g.Comment, g.Locked == GTYesNo.Yes,
                g.UseGroups == GTYesNo.Yes, JalleMexType.Modeling, g.Id, id, groupName);
        }

        public static GTSimpleProjectDto ToSimpleProject(this IGTSwxProject g, string groupName = "", long id = -1)
        {
            if (g is null) throw new ArgumentNullException(nameof(g));

            return new GTSimpleProjectDto(g.DisplayName, g.Comment, g.IsLocked == GTYesNo.Yes,
                g.UseGroups == GTYesNo.Yes, JalleMexType.SolidWorks, g.ProjectId, id, groupName);
        }

        public static GTSimpleProjectDto ToSimpleProject(this IGTInvProject g, string groupName = "", long id = -1)
        {
            if (g is null) throw new ArgumentNullException(nameof(g));

            return new GTSimpleProjectDto(g.DisplayName, g.Comment, g.IsLocked == GTYesNo.Yes,
                g.UseGroups == GTYesNo.Yes, JalleMexType.Inventor, g.ProjectId, id, groupName);
        }

        public static GTSimpleProjectDto ToSimpleProject(this IGTAcadProject g, string groupName = "", long id = -1)
        {
            if (g is null) throw new ArgumentNullException(nameof(g));

            return new GTSimpleProjectDto(g.DisplayName, g.Comment, g.IsLocked == GTYesNo.Yes,
                g.UseGroups == GTYesNo.Yes, JalleMexType.AutoCad, g.ProjectId, id, groupName);
        }

        public static GTSimpleProjectDto ToSimpleProject(this GTFreeStyleProjectDto g, string groupName = "", long id = -1)
        {
            if (g is null) throw new ArgumentNullException(nameof(g));

            return new GTSimpleProjectDto(g.ProjectName, g.Comment, g.Locked == GTYesNo.Yes,
                g.UseProjectGroup == GTYesNo.Yes, JalleMexType.FreeStyle, g.IntId, id, groupName);
        }

        /// <summary>
        /// Maps the table row to a GTCreoProjectDto through the global mapper and reuses the Creo
        /// overload. The mapper configuration must therefore hold GTTblProject to GTCreoProjectDto,
        /// and the result is always tagged Creo.
        /// </summary>
        public static GTSimpleProjectDto ToSimpleProject(this GTTblProject g, string groupName = "", long id = -1)
        {
            if (g is null) throw new ArgumentNullException(nameof(g));

            return ToSimpleProject(GTGlobals.Mapper.Map<GTCreoProjectDto>(g), groupName, id);
        }

        #endregion

        #region General Stuff
            /// <summary>
            /// Writes value into target only when the target's current value counts as unset for
            /// that value's type. Unset means Inherit for GTYesNo and GTPsfSyncType, 0 for the
            /// listed enums, -1 for GTDisplayProjects, and exactly 4 for GTSyncCronType. For
            /// strings it means empty, and for PTCDefaultLicServer and int values it means null or
            /// at most 0. Branches are tested in order, and a value that matches an earlier branch
            /// never reaches a later one.
            /// </summary>
            private static void SetProperty<TI>(TI target, PropertyInfo prop, object value)
        {
            if (value is GTYesNo or Api.Enums.ELROTRA.GTPsfSyncType)
            {
                object targetVal = prop.GetValue(target, null);

                if (targetVal is not null && (GTYesNo)targetVal == GTYesNo.Inherit)
                {
                    prop.SetValue(target, value, null);
                }
            }
            else if (value is Api.Enums.ELROTRA.GTConfigFileLocation
                    || value is Api.Enums.ELROTRA.GTUiFileLocation
                    || value is Api.Enums.ELROTRA.GTElrotraWcContextType
                    || value is Api.Enums.ELROTRA.GTTbxSearchMode
                    || value is Api.Enums.ELROTRA.GTPtcBackupLicServerBehavior
                    || value is App_SolidWorks.DApp.SolidWorks.Enums.GTSolidWorksLang
                    || value is App_Inventor.DApp.Inventor.Enums.GTInventorLang
                    || value is App_Inventor.DApp.Inventor.Enums.GTInvConfigFileLocation
                    || value is App_Inventor.DApp.Inventor.Enums.GTInvAddInLocation)
            {
                object targetVal = prop.GetValue(target, null);

                if (targetVal is not null && ((int)targetVal == 0))
                {
                    prop.SetValue(target, value, null);
                }
            }
            else if (value is Api.Enums.ELROTRA.GTDisplayProjects)
            {
                object targetVal = prop.GetValue(target, null);

                if (targetVal is not null && ((int)targetVal == -1))
                {
                    prop.SetValue(target, value, null);
                }
            }
            else if (value is GTSyncCronType)
            {
                object targetVal = prop.GetValue(target, null);

                if (targetVal is not null && ((int)targetVal == 4))
                {
                    prop.SetValue(target, value, null);
                }
            }
            else if (value is string)
            {
                var targetVal = prop.GetValue(target, null) as string;
                if (targetVal.IsEmpty())
                {
                    prop.SetValue(target, value, null);
                }
            }
            else if (value is long? && prop.Name == "PTCDefaultLicServer")
            {
                var targetVal = prop.GetValue(target, null) as long?;
                if (targetVal is null || targetVal <= 0)
                {
                    prop.SetValue(target, value, null);
                }
            }
            else if (value is int?)
            {
                var targetVal = prop.GetValue(target, null) as int?;
                if (targetVal is null || targetVal <= 0)
                {
                    prop.SetValue(target, value, null);
                }
            }
            else
            {
                // A boxed enum never matches int?, so enums not listed above, as well as bool
                // values, reach this branch and always overwrite the target.
                prop.SetValue(target, value, null);
            }
        }

        #endregion
    }
}
