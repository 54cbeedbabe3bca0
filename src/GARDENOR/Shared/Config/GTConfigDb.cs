using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
        private static readonly Lazy<GTConfigDb> LazyInstance = new Lazy<GTConfigDb>(() => new GTConfigDb(GetDefaultPath()));

        private readonly string _db;

        private GTConfigDb(string db)
        {
            _db = db;
            Directory.CreateDirectory(Path.GetDirectoryName(db));
            GTConfigDbUpdater.DoWork(db);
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

        private static string GetDefaultPath() => Path.Combine(GTAppUtil.GetAppData(), "GARDENOR", "config.db");
    }
}
