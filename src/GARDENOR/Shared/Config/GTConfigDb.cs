using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.DirectoryServices.AccountManagement;
using GARDENOR.Shared.Config.Model;
using NLog;
using Shared.DB.DTO;
using Shared.Messages.Impl;
using Shared.Util;

namespace GARDENOR.Shared.Config
{
    /// <summary>
    /// The user's local database config.db in the application data folder
    /// (%APPDATA%\GARDENOR, or the folder of -gardenor:appdata): created from its template and
    /// brought up to date on first use.
    /// </summary>
    public sealed class GTConfigDb
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private static readonly Lazy<GTConfigDb> LazyInstance = new Lazy<GTConfigDb>(() => new GTConfigDb(GetDefaultPath()));

        private readonly string _db;

        private GTConfigDb(string db)
        {
            _db = db;
            Directory.CreateDirectory(Path.GetDirectoryName(db));
            GTConfigDbUpdater.DoWork(db);
            GTMessenger.Register<JalleMexStartMessage>(this, (_, msg) => SaveProjectStart(msg.Id));
        }

        public static GTConfigDb Instance => LazyInstance.Value;

        /// <summary>
        /// The settings of TblConfig by key.
        /// </summary>
        public Dictionary<string, string> GetConfigValues()
        {
            using var context = GTConfigContext.Create(_db);
            return context.TblConfig.ToList()
                          .GroupBy(x => x.Key)
                          .ToDictionary(x => x.Key, x => x.Last().Value);
        }

        public void SetConfigValue(string key, string value)
        {
            using var context = GTConfigContext.Create(_db);
            var row = context.TblConfig.FirstOrDefault(x => x.Key == key);
            if (row == null)
            {
                context.TblConfig.Add(new GTTblConfig { Key = key, Value = value });
            }
            else
            {
                row.Value = value;
            }

            context.SaveChanges();
        }

        public void RemoveConfigValue(string key)
        {
            using var context = GTConfigContext.Create(_db);
            context.TblConfig.RemoveRange(context.TblConfig.Where(x => x.Key == key));
            context.SaveChanges();
        }

        /// <summary>
        /// The admin mode of this installation, from the setting "Mode" (SA when not set).
        /// </summary>
        public GTConfigXml.GenesisMode Mode =>
            Enum.TryParse(GetConfigValues().TryGetValue("Mode", out var mode) ? mode : null, out GTConfigXml.GenesisMode value)
                ? value
                : GTConfigXml.GenesisMode.SA;

        public void SaveLastUsedUser(string userName, bool loginSuccess = true)
        {
            using var context = GTConfigContext.Create(_db);
            context.TblLastUser.Add(new GTTblLastUser { UserName = userName, LoginSuccess = loginSuccess, LoginTime = DateTime.UtcNow.ToString("o") });
            context.SaveChanges();
        }

        /// <summary>
        /// The newest successful login, or null when there is none.
        /// </summary>
        public GTTblLastUser GetLastUser()
        {
            using var context = GTConfigContext.Create(_db);
            return context.TblLastUser.Where(x => x.LoginSuccess).OrderByDescending(x => x.LoginTime).FirstOrDefault();
        }

        /// <summary>
        /// Replaces the stored units by the given path, one row per level with the aggregation id.
        /// </summary>
        public void SaveLastUsedUnit(IEnumerable<GTTreeViewUnitItemDto> units)
        {
            using var context = GTConfigContext.Create(_db);
            context.TblLastUnits.RemoveRange(context.TblLastUnits);
            var level = 0;
            foreach (var unit in units.Where(x => x != null))
            {
                context.TblLastUnits.Add(new GTTblLastUnits { Level = level++, UnitId = unit.IntId, Name = unit.Unit?.TxtUnitName });
            }

            context.SaveChanges();
        }

        public IEnumerable<GTTblLastUnits> LastUsedUnit()
        {
            using var context = GTConfigContext.Create(_db);
            return context.TblLastUnits.OrderBy(x => x.Level).ToList();
        }

        public void SaveLastSyncServer(GTSyncServerDto server)
        {
            using var context = GTConfigContext.Create(_db);
            context.TblLastSyncServer.RemoveRange(context.TblLastSyncServer);
            context.TblLastSyncServer.Add(new GTTblLastSyncServer { ServerPath = server.TxtPath, CheckSumValid = (short)server.CheckSumValidate });
            context.SaveChanges();
        }

        /// <summary>
        /// Records a start of a CAD program (JalleMexStartMessage) in TblProjectStarts: the row of
        /// the id gets one start more and the time of this one (in ticks); its first start adds the
        /// row. A failing write is logged; the program has started all the same.
        /// </summary>
        public void SaveProjectStart(long pid)
        {
            try
            {
                using var context = GTConfigContext.Create(_db);
                var row = context.TblProjectStarts.FirstOrDefault(x => x.Pid == pid);
                if (row == null)
                {
                    row = new GTTblProjectStarts { Pid = pid };
                    context.TblProjectStarts.Add(row);
                }

                row.Count++;
                row.LastStartTime = DateTime.UtcNow.Ticks;
                context.SaveChanges();
            }
            catch (Exception e)
            {
                Logger.Error(e, "The start of {0} was not recorded", pid);
            }
        }

        public GTCreoPrjAnalysis SearchAnalysisContext(string cproPath)
        {
            using var context = GTConfigContext.Create(_db);
            return context.TblCreoPrjAnalysis.FirstOrDefault(x => x.Path == cproPath) ?? new GTCreoPrjAnalysis { Path = cproPath };
        }

        /// <summary>
        /// Whether the last LDAP answer holds the group: a distinguished name is compared with Dn,
        /// anything else with the group name.
        /// </summary>
        public bool IsValidLdapGroup(string query)
        {
            using var context = GTConfigContext.Create(_db);
            var isDn = query.IndexOf("DC=", StringComparison.OrdinalIgnoreCase) >= 0;
            return context.TblLdapResponses.ToList().Any(x => string.Equals(isDn ? x.Dn : x.GroupName, query, StringComparison.OrdinalIgnoreCase));
        }

        public void RefreshLdapResult(IEnumerable<Principal> groups)
        {
            using var context = GTConfigContext.Create(_db);
            context.TblLdapResponses.RemoveRange(context.TblLdapResponses);
            foreach (var group in groups)
            {
                try
                {
                    context.TblLdapResponses.Add(new GTLdapResponses { Dn = group.DistinguishedName, GroupName = group.Name });
                }
                catch (Exception)
                {
                    // a group whose properties can't be read is left out
                }
            }

            context.SaveChanges();
        }

        internal static string GetDefaultPath() => Path.Combine(GTAppUtil.GetAppData(), "GARDENOR", "config.db");
    }
}
