using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using GARDENOR.Shared.Config;
using NLog;
using Shared.Messages;
using Shared.Messages.Impl;

namespace Shared.Config
{
    /// <summary>
    /// The user's settings (window size, language, theme ...) as key and value, kept in the table
    /// TblConfig of config.db (GTConfigDb). While config.db cannot be read, the values set live on
    /// in memory only. A setting that is set is told with GTConfigChangeMessage.
    /// </summary>
    public class GTConfig
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly Lazy<ConcurrentDictionary<string, string>> _values;

        public GTConfig()
        {
            _values = new Lazy<ConcurrentDictionary<string, string>>(Load);
        }

        public string Get(string key) => Get(key, null);

        public string Get(string key, string defaultValue) => _values.Value.TryGetValue(key, out var value) ? value : defaultValue;

        public void Set(string key, string value)
        {
            _values.Value[key] = value;
            Store(db => db.SetConfigValue(key, value));
            GTMessenger.Send(new GTConfigChangeMessage(key, value));
        }

        public void Remove(string key)
        {
            _values.Value.TryRemove(key, out _);
            Store(db => db.RemoveConfigValue(key));
        }

        private static ConcurrentDictionary<string, string> Load()
        {
            try
            {
                return new ConcurrentDictionary<string, string>(GTConfigDb.Instance.GetConfigValues());
            }
            catch (Exception e)
            {
                Logger.Debug(e);
                return new ConcurrentDictionary<string, string>();
            }
        }

        private static void Store(Action<GTConfigDb> write)
        {
            try
            {
                write(GTConfigDb.Instance);
            }
            catch (Exception e)
            {
                Logger.Debug(e);
            }
        }
    }
}
