/*
 * Holds one sync server's configuration as an ordered list of key/value items and keeps it in step
 * with a .conf file in the main server's share and with a database record. The second constructor
 * sets ServerName, which makes the subclass derive ConfigFileName, and then reads that file.
 * Environment checkboxes are built from a depot's subfolders and are tied both ways to the
 * whitelist key's comma-separated value. Saving writes every item back, updates the database
 * record and, after a rename, removes the old file. _readRunning blocks saves during a read, and
 * _settingWhiteList stops checkbox changes from re-entering the handler.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using GARDENOR.Shared.DB;
using Microsoft.WindowsAPICodePack.Dialogs;
using MahApps.Metro.Controls.Dialogs;
using NLog;
using Shared;
using Shared.DB.DTO;
using Shared.Extensions;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;
using Shared.Util;

namespace GARDENOR.Shared.ViewModel.Controls;

public abstract class GTBaseServerConfigViewModel : ObservableCollection<GTSyncServerConfigItem>
{
    #region Fields

    /// <summary>
    /// Label of the checkbox meaning every environment; it is stored as an empty whitelist value,
    /// not as this text.
    /// </summary>
    private const string AllEnvs = "all environments";
    protected const string EnvWhiteListKey = "service.environment.whitelist";
    /// <summary>
    /// Name of the file as last read or saved. A case-insensitive mismatch with ConfigFileName
    /// marks a rename.
    /// </summary>
    protected string _originalFileName;

    private string _serverName;
    private bool _settingWhiteList;

    #endregion

    #region Properties

    public bool Changed { get; set; }
    public string ConfigFileName { get; set; }

    /// <summary>
    /// Reading this property adds the key with an empty value when it is missing, so the key is
    /// always written on save.
    /// </summary>
    public GTSyncServerConfigItem EnvWhiteList => GetValue(EnvWhiteListKey);

    /// <summary>
    /// The setter marks the model changed even when the value is unchanged.
    /// </summary>
    public string ServerName
    {
        get => _serverName;
        set
        {
            _serverName = value;
            SetConfigFileName();
            Changed = true;
        }
    }

    public ObservableCollection<GTWhiteListItem> WhiteList { get; set; }

    #endregion

    #region Constructors

    /// <summary>
    /// The first access to EnvWhiteList adds the whitelist key, so it becomes the first item in the
    /// collection.
    /// </summary>
    protected GTBaseServerConfigViewModel()
    {
        EnvWhiteList.ConfigValue = string.Empty;
        WhiteList = new ObservableCollection<GTWhiteListItem> { CreateItem(AllEnvs) };
        // A new configuration opens as a file without environments does: all of them.
        InitWhiteList();
        // The depot comes from the main sync server's path, or else from the parent of the
        // application root.
        var cadDepot = GTGlobals.GetSyncServer.FirstOrDefault(x => x.IsMain)?.TxtPath;
        if (cadDepot.IsEmpty())
        {
            var rootDir = GTAppUtil.GetRootDir();
            cadDepot = Directory.GetParent(rootDir)?.FullName;
            if (cadDepot.IsEmpty())
                return;
        }
        // Subfolders are added after the ticks have been set, so they start unticked.
        InitWhiteList(cadDepot);
    }

    #endregion

    #region Event Handler

    /// <summary>
    /// If the folder does not exist, the parent of the application root is used instead. Each
    /// subfolder name becomes one checkbox. On error the items already added are kept.
    /// </summary>
    private void InitWhiteList(string cadDepot)
    {
        try
        {
            if (!Directory.Exists(cadDepot))
            {
                var rootDir = GTAppUtil.GetRootDir();
                cadDepot = Directory.GetParent(rootDir)?.FullName;
                if (cadDepot.IsEmpty())
                    return;
            }

            foreach (var env in Directory.GetDirectories(cadDepot))
                WhiteList.Add(CreateItem(Path.GetFileName(env)));
        }
        catch (Exception ex)
        {
            Logger.Error(ex);
        }
    }

    /// <summary>
    /// this() runs first, so the checkboxes exist before the file's value ticks them. ServerName
    /// must be set before reading, because the read depends on ConfigFileName.
    /// </summary>
    protected GTBaseServerConfigViewModel(string cfg, string mainServer) : this()
    {
        ServerName = GetServerName(cfg);
        ReadConfigFile(mainServer);
    }

    #endregion

    #region Methods

    /// <summary>
    /// A commented item is written with a leading ';'; for example, key "port" with value "8080"
    /// becomes ";port=8080". Items are written in collection order.
    /// </summary>
    protected GTSyncServerDto DoSaveAsFile(string mainServer)
    {
        var cadDir = @"\\" + mainServer + @"\GTSTARTER\installdepot\gardenor-service-latest\conf";
        try
        {
            var sb = new StringBuilder();

            foreach (var item in this)
                sb.AppendLine(item.IsCommented ? ";" + item.ConfigKey + "=" + item.ConfigValue : item.ConfigKey + "=" + item.ConfigValue);
            var written = WriteFile(cadDir, sb.ToString());
            // The database is updated even when writing the file failed.
            var dbRet = DoSaveInDb(sb.ToString());
            // After a rename, the file under the old name is deleted only when the new file has
            // been written into the same folder.
            if (written && !string.Equals(_originalFileName, ConfigFileName, StringComparison.OrdinalIgnoreCase))
                GTFileUtil.Delete(@"\\" + mainServer + @"\GTSTARTER\installdepot\gardenor-service-latest\conf" + @"\" + _originalFileName, true, true);
            // The name saved is the one the next save looks its record and old file up by.
            _originalFileName = ConfigFileName;
            ResetChanged();
            return dbRet;
        }
        catch (Exception ex)
        {
            Logger.Error(ex);
            return null;
        }
    }

    /// <summary>
    /// Matching is exact and case-sensitive. Keys read from the file are lowercased, so lookups
    /// must use lowercase keys.
    /// </summary>
    protected GTSyncServerConfigItem GetValue(string configKey)
    {
        if (ContainsKey(configKey))
            return this.First(x => x.ConfigKey == configKey);
        var ret = new GTSyncServerConfigItem(configKey, string.Empty, false);
        Add(ret);
        return ret;
    }

    protected abstract string GetServerName(string cfg);

    protected abstract string GetServerPath();

    protected void ResetChanged()
    {
        foreach (var item in this)
            item.Changed = false;
        Changed = false;
    }

    /// <summary>
    /// _readRunning is set for the whole read so that SaveAsFile does nothing meanwhile.
    /// </summary>
    public void ReadConfigFile(string mainServer)
    {
        _readRunning = true;
        var cadDepot = @"\\" + mainServer;
        var configDir = cadDepot + @"\GTSTARTER\installdepot\gardenor-service-latest\conf";
        var path = configDir + @"\" + ConfigFileName;
        _originalFileName = ConfigFileName;
        // The environments are the file's alone: a file without them, or none, means all.
        EnvWhiteList.ConfigValue = string.Empty;
        if (!File.Exists(path))
        {
            InitWhiteList();
            _readRunning = false;
            return;
        }

        var lines = File.ReadAllLines(path);
        foreach (var str in lines)
        {
            // Lines without '=' are skipped. The key ends at the first '=', so "a=b=c" yields
            // the value "b=c".
            var values = str.Split(new[] { '=' }, 2);
            if (values.Length < 2)
                continue;
            // The key is lowercased and trimmed, and a leading ';' marks it as commented. For
            // example, " ;Port = 80" gives the key "port" with the value "80", commented.
            var configKey = values[0].ToLower().Trim();
            SetValue(configKey.TrimStart(';').Trim(), values[1].Trim(), configKey.StartsWith(";"));
        }
        // The ticks now follow the whitelist value read from the file.
        InitWhiteList();
        _originalFileName = ConfigFileName;
        ResetChanged();
        _readRunning = false;
    }

    /// <summary>
    /// Returns null while a read is in progress.
    /// </summary>
    public virtual GTSyncServerDto SaveAsFile(string mainServer) => _readRunning ? null : DoSaveAsFile(mainServer);

    #endregion

    #region Helpers

    private bool ContainsKey(string configKey) => this.Any(x => x.ConfigKey == configKey);

    private GTSyncServerDto DoSaveInDb(string cfgContent)
    {
        try
        {
            // After a rename, the record is looked up by the server name derived from the old file
            // name. That way the existing record is updated and no second one is created.
            var sss = GTDataBase.GetInstance().GetSyncServers();
            var name = ServerName;
            if (!_originalFileName.IsEmpty() && !string.Equals(_originalFileName, ConfigFileName, StringComparison.OrdinalIgnoreCase))
                name = GetServerName(_originalFileName);
            var syncServer = sss.FirstOrDefault(x => string.Equals(x.TxtServername, name, StringComparison.OrdinalIgnoreCase))
                             ?? new GTSyncServerDto();
            syncServer.TxtServername = ServerName;
            syncServer.TxtPath = GetServerPath();
            syncServer.ConfigFileName = ConfigFileName;
            // The content is stored as bytes in the system's default encoding.
            syncServer.ConfigFile = Encoding.Default.GetBytes(cfgContent);
            // The save is handed to the dispatcher helper. The returned DTO is the same instance
            // passed to it.
            GTDispatcherHelper.CheckBeginInvokeOnUI(new Action(() =>
                    GTDataBase.GetInstance().SaveSyncServer(syncServer)
            ));
            return syncServer;
        }
        catch
        {
            return null;
        }
    }

    private GTWhiteListItem CreateItem(string item)
    {
        var ret = new GTWhiteListItem(item);
        // The weak subscription means the items hold no strong reference to this view model.
        WeakEventManager<GTWhiteListItem, PropertyChangedEventArgs>.AddHandler(ret, nameof(GTWhiteListItem.PropertyChanged), WhiteListItem_PropertyChanged);
        return ret;
    }

    /// <summary>
    /// Names in the value that have no checkbox make First throw and are skipped. For example,
    /// "dev,prod" ticks only those of the two that exist, matched case-sensitively.
    /// </summary>
    private void InitWhiteList()
    {
        // The ticks are set from the value alone, which they leave as it is; earlier ticks go.
        _settingWhiteList = true;
        foreach (var item in WhiteList)
            item.IsSelected = false;
        if (EnvWhiteList.ConfigValue.IsEmpty())
            WhiteList.First(x => x.Item == AllEnvs).IsSelected = true;
        else
        {
            var env = EnvWhiteList.ConfigValue.Split(',');
            foreach (var e in env)
                try
                {
                    WhiteList.First(x => x.Item == e).IsSelected = true;
                }
                catch
                {
                    // ignored
                }
        }
        _settingWhiteList = false;
    }

    private static string OpenFolderDialog(string rootDir)
    {
        var openFileDialog = new CommonOpenFileDialog
        {
            InitialDirectory = rootDir,
            IsFolderPicker = true,
            Multiselect = false
        };
        // Returns null when the dialog is cancelled.
        return openFileDialog.ShowDialog() == CommonFileDialogResult.Ok ? openFileDialog.FileName : null;
    }

    public bool _readRunning = false;

    /// <summary>
    /// When a key appears more than once, a commented line never overrides an active one. "port=80"
    /// then ";port=90" keeps 80 active, whereas ";port=90" then "port=80" ends as active 80.
    /// </summary>
    private void SetValue(string configKey, string value, bool isCommented)
    {
        if (ContainsKey(configKey))
        {
            var item = this.First(x => x.ConfigKey == configKey);
            if (isCommented && !item.IsCommented)
                return;
            item.ConfigValue = value;
            item.IsCommented = isCommented;
        }
        else
        {
            var item = new GTSyncServerConfigItem(configKey, value, isCommented);
            Add(item);
        }
    }

    private void WhiteListItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (sender is not GTWhiteListItem w || _settingWhiteList)
            return;

        // Selecting "all environments" clears every other choice, and selecting any other item
        // clears "all environments". Those changes leave the value to this call, so one tick sets
        // it once.
        _settingWhiteList = true;
        // _settingWhiteList is already true here, so unticking the other boxes does not call back
        // into this handler.
        if (w.IsSelected && w.Item == AllEnvs)
        {
            foreach (var allEnv in WhiteList.Where(item => item != w))
                allEnv.IsSelected = false;
        }
        else if (w.IsSelected)
            WhiteList.First(x => x.Item == AllEnvs).IsSelected = false;
        _settingWhiteList = false;

        // Ticked items are joined, with the all-environments item mapped to an empty string.
        // Ticking dev and prod gives "dev,prod"; ticking only the all-environments item, or
        // nothing, gives "".
        EnvWhiteList.ConfigValue = string.Join(",", WhiteList.Where(x => x.IsSelected).Select(x => x.Item == AllEnvs ? string.Empty : x.Item));
    }

    /// <summary>
    /// If writing fails, the user is asked whether to pick another folder, and the retry runs in
    /// the answer callback. The method still returns false, so DoSaveAsFile skips deleting the old
    /// file.
    /// </summary>
    private bool WriteFile(string confDir, string content)
    {
        var path = confDir + "\\" + ConfigFileName;
        try
        {
            using var writer = new StreamWriter(path);
            writer.Write(content);
            return true;
        }
        catch
        {
            GTMessenger.Send(new GTAskUserMessage("Global_Error",
                "SyncServer_SatConfig_ErrorSave", null,
                new object[] { ConfigFileName, confDir }, MessageDialogStyle.AffirmativeAndNegative, ret =>
                {
                    if (ret != MessageDialogResult.Affirmative)
                        return;
                    confDir = OpenFolderDialog(string.Empty);
                    if (confDir.IsEmpty())
                        return;
                    path = confDir + "\\" + ConfigFileName;
                    using var writer = new StreamWriter(path);
                    writer.Write(content);
                }, GTAskUserMessage.YesNoDialogSettings));
            return false;
        }
    }

    /// <summary>
    /// Called from the ServerName setter to derive ConfigFileName.
    /// </summary>
    protected abstract void SetConfigFileName();

    #endregion

    #region Other

    protected static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    #endregion
}
