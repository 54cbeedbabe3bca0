/*
 * Base view model for the main window that builds the menu commands, forwards them to abstract
 * handlers in subclasses, and turns messenger messages into dialogs. One progress dialog is shared
 * by several callers, each marked by a GTShowMessageConst id. OpenProgress registers an id and
 * creates the dialog if none exists, ShowProgress applies or queues updates per id, and
 * CloseProgress drops an id and either closes the dialog or hands it to the highest id still
 * waiting. The dialog controller, the current id, the per-id queues and the waiting opens are
 * shared state; _msgWaiting is the lock for both collections, and two static semaphores order
 * opening against closing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

using MahApps.Metro.Controls.Dialogs;

using NLog;

using PostSharp.Patterns.Model;
using PostSharp.Patterns.Threading;

using Shared.AppStatus;
using Shared.Const;
using Shared.i18n;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;
using Shared.Util;

using GARDENOR.Shared.Messages;
using System.Linq;

namespace Shared.ViewModel;

[NotifyPropertyChanged(ExcludeExplicitProperties = true)]
// ReSharper disable once ClassNeverInstantiated.Global
public abstract class GTAbstractMainViewModel : GTMenuViewModelBase {
    protected const string DefaultSupportPageDe = "https://www.vendor.example/de/kontakt/support.html";

    protected const string DefaultSupportPageEn = "https://www.vendor-uk.example/en/contact/support.html";

    /// <summary>
    /// Static, so every subclass instance logs through this one logger, named after this base
    /// class.
    /// </summary>
    protected static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Static, so it is shared by all instances: OpenProgress calls enter it one at a time, each
    /// holding it until its dialog creation finishes or times out.
    /// </summary>
    private static readonly SemaphoreSlim Semaphore = new(1);
    /// <summary>
    /// Held by ShowProgressCoordinatorAsync while it creates the dialog and replays queued
    /// messages; DoCloseProgress waits on it before scheduling a close.
    /// </summary>
    private static readonly SemaphoreSlim Semaphore2 = new(1);

    private readonly IDialogCoordinator _dialogCoordinator;

    /// <summary>
    /// One queue per open id, holding progress messages that could not be shown yet; a key's
    /// presence means that id is open. The dictionary is also the lock object for _waitingDialog.
    /// </summary>
    private readonly Dictionary<GTShowMessageConst, Queue<GTShowProgressDialogMessage>> _msgWaiting = [];
    /// <summary>
    /// Open requests whose ids are open but do not own the dialog; CloseProgress hands the dialog
    /// to the highest id found here.
    /// </summary>
    private readonly List<GTOpenProgressDialogMessage> _waitingDialog = [];

    /// <summary>
    /// Id whose progress the dialog shows, or None. Ids are compared with &lt; and &gt;=, so a
    /// higher enum value takes precedence.
    /// </summary>
    private GTShowMessageConst _currentOpenDialog = GTShowMessageConst.None;
    /// <summary>
    /// Controller of the one progress dialog, or null when none is shown; the background task in
    /// DoCloseProgress resets it to null.
    /// </summary>
    private ProgressDialogController? _pdc;

    // local fields
    private Dictionary<string, string>? lang;
    private Visibility menuItemVisibility = Visibility.Visible;
    private GTDelegateCommand? openAbout;
    private GTDelegateCommand? openAdminMessages;
    private GTDelegateCommand? openAdminStarter;
    /// <summary>
    /// Not created in the constructor, so it stays null until a subclass assigns OpenHelpCommand.
    /// </summary>
    private GTDelegateCommand? openHelpCommand;
    private GTDelegateCommand? openOpenLogFile;
    private GTDelegateCommand? openSyncLogFile;
    private GTDelegateCommand? pauseResumeSync;
    private GTDelegateCommand? quitCommand;
    private GTDelegateCommand? refreshProjects;
    private GTDelegateCommand? saveCommand;
    private GTDelegateCommand? startSyncCommand;
    private string? windowTitle;

    /// <summary>
    /// Shows the dialogs the program asks for through messages: progress, questions to the user
    /// and the login; lists the languages that have a string table; and gives the window its
    /// commands.
    /// </summary>
    protected GTAbstractMainViewModel() {
        // Every dialog call passes this view model as its context, so the view bound to it must be
        // registered with the coordinator for dialogs to appear.
        _dialogCoordinator = DialogCoordinator.Instance;
        // Created before FillLang so that it is empty rather than null when the localization
        // folder is missing.
        lang = new Dictionary<string, string>();
        openAbout = new GTDelegateCommand(OpenAboutCmd);
        openAdminMessages = new GTDelegateCommand(OpenAdminMessagesCmd);
        openAdminStarter = new GTDelegateCommand(OpenTheOther);
        openOpenLogFile = new GTDelegateCommand(OpenLogFileCmd);
        openSyncLogFile = new GTDelegateCommand(OpenSyncLogFileCmd);
        pauseResumeSync = new GTDelegateCommand(PauseResumeSyncCmd);
        quitCommand = new GTDelegateCommand(QuitCommandCmd);
        refreshProjects = new GTDelegateCommand(RefreshCmd);
        saveCommand = new GTDelegateCommand(SaveCmd);
        startSyncCommand = new GTDelegateCommand(StartSyncCmd);
        // Each message type sent through GTMessenger is routed to its handler below; the
        // registrations are keyed to this instance.
        GTMessenger.Register<GTShowProgressDialogMessage>(this, ShowProgress);
        GTMessenger.Register<GTOpenProgressDialogMessage>(this, OpenProgress);
        GTMessenger.Register<GTCloseProgressDialogMessage>(this, CloseProgress);
        GTMessenger.Register<GTAskUserMessage>(this, AskUser);
        GTMessenger.Register<GTShowLoginMessage>(this, ShowLogin);
        GTMessenger.Register<GTLangChangedMessage>(this, LangChanged);
        // Directory.GetFiles throws on a missing folder, hence the check.
        if (Directory.Exists(GTAppUtil.GetLocalizationDir())) FillLang();
    }

    /// <summary>
    /// Runs for every GTLangChangedMessage, including the one ChangeLang sends after switching.
    /// </summary>
    protected abstract void LangChanged(object recipient, GTLangChangedMessage obj);

    protected abstract void OpenAboutCmd();

    protected abstract void OpenAdminMessagesCmd();

    protected abstract void OpenLogFileCmd();

    protected abstract void OpenSyncLogFileCmd();

    protected abstract void OpenTheOther();

    protected abstract void PauseResumeSyncCmd();

    protected abstract void RefreshCmd();

    protected abstract void SaveCmd();

    protected abstract void StartSyncCmd();

    /// <summary>
    /// Keys are file names, values the second dot-separated part of the name; see FillLang.
    /// </summary>
    public Dictionary<string, string>? Lang => lang;

    public Visibility MenuItemVisibility {
        get => menuItemVisibility;
        set => menuItemVisibility = value;
    }

    public GTDelegateCommand? OpenAbout {
        get => openAbout;
        set => openAbout = value;
    }

    public GTDelegateCommand? OpenAdminMessages {
        get => openAdminMessages;
        set => openAdminMessages = value;
    }

    public GTDelegateCommand? OpenAdminStarter {
        get => openAdminStarter;
        set => openAdminStarter = value;
    }

    public GTDelegateCommand? OpenHelpCommand {
        get => openHelpCommand;
        set => openHelpCommand = value;
    }

    public GTDelegateCommand? OpenOpenLogFile {
        get => openOpenLogFile;
        set => openOpenLogFile = value;
    }

    public GTDelegateCommand? OpenSyncLogFile {
        get => openSyncLogFile;
        set => openSyncLogFile = value;
    }

    public GTDelegateCommand? PauseResumeSync {
        get => pauseResumeSync;
        set => pauseResumeSync = value;
    }

    public GTDelegateCommand? QuitCommand {
        get => quitCommand;
        set => quitCommand = value;
    }

    public GTDelegateCommand? RefreshProjects {
        get => refreshProjects;
        set => refreshProjects = value;
    }

    public GTDelegateCommand? SaveCommand {
        get => saveCommand;
        set => saveCommand = value;
    }

    public GTDelegateCommand? StartSync {
        get => startSyncCommand;
        set => startSyncCommand = value;
    }

    public string? WindowTitle {
        get => windowTitle;
        protected set => windowTitle = value;
    }

    protected static void OpenHome() {
        _ = Process.Start(GTAppUtil.GetUserHome());
    }

    protected static void OpenLogFile() {
        try {
            // The log path is the user home folder joined with the log file name.
            _ = Process.Start(Path.Combine(GTAppUtil.GetUserHome(), GTAbstractGlobals.LogfileName));
        } catch {
            // Any failure to start the log, not only a missing file, shows this message; the null
            // callback means the pressed button is ignored.
            GTMessenger.Send(new GTAskUserMessage("Log not found", "Logfile not found",
                MessageDialogStyle.Affirmative, null, GTAskUserMessage.OkCancelDialogSettings));
        }
    }

    /// <summary>
    /// Returns null for a null uri or when no menu entry has that destination; entries without a
    /// destination (Save) never match.
    /// </summary>
    public object? GetItem(object? uri) {
        // The == true test turns the null result for an entry without a destination into false.
        return uri == null ? null : Menu.FirstOrDefault(m => m.NavigationDestination?.Equals(uri) == true);
    }

    /// <summary>
    /// Returns null for every uri.
    /// </summary>
    public object? GetOptionsItem(object uri) {
        return null;
    }

    /// <summary>
    /// When started as a worker (the gardenor:worker argument), no dialog is shown and only the callback
    /// runs, so the sender never waits on UI.
    /// </summary>
    public void ShowProgress(object recipient, GTShowProgressDialogMessage? obj) {
        // A null message is ignored, so neither a dialog nor the callback runs.
        if (obj == null) {
            return;
        }

        if (GTAbstractGlobals.CmdArgs.ContainsKey("gardenor:worker")) {
            obj.DoCallback();
        } else {
            DoShowProgress(obj);
        }
    }

    internal static void ChangeLang(string name) {
        // The result of the switch is discarded; the change message is sent in every case.
        _ = GTLangUtil.SwitchLanguage(name);
        GTMessenger.Send(new GTLangChangedMessage());
    }

    internal static void ChangeTheme(string name) {
        // Only "LightThemeEntry" selects the light theme; any other name, unknown ones included,
        // selects dark.
        switch (name) {
            case "LightThemeEntry":
                GTAbstractGlobals.ThemeManager.LightTheme();
                break;
            default:
                GTAbstractGlobals.ThemeManager.DarkTheme();
                break;
        }

        GTMessenger.Send(new GTThemeChangedMessage());
    }

    internal static void EnterConstructionMode() {
        // enter Construction mode
        GTMessenger.Send(new GTAddAppStatus(GTAppStates.UnderConstruction, null));
    }

    [SuppressMessage("Major Code Smell", "S1172:Unused method parameters should be removed",
        Justification = "<pending>")]
    internal async Task<bool> LeaveConstructionModeAsync(System.Windows.Controls.MenuItem? underConstruction = null) {
        // ConfigureAwait(true) resumes on the captured context, so setting IsChecked below happens
        // on the caller's thread.
        var underToast = await _dialogCoordinator.ShowMessageAsync(this, GTLangUtil.GetTranslation("Leave_SyncPause"),
                GTLangUtil.GetTranslation("Leave_SyncPause_Text"), MessageDialogStyle.AffirmativeAndNegative,
                GTAskUserMessage.YesNoDialogSettings)
            .ConfigureAwait(true);

        // Only a Yes removes the status; any other answer leaves the mode on and puts the passed
        // menu item back into the checked state.
        if (underToast == MessageDialogResult.Affirmative) {
            GTMessenger.Send(new GTRemoveAppStatus(GTAppStates.UnderConstruction, null));
            return true;
        }

        if (underConstruction != null) {
            underConstruction.IsChecked = true;
        }

        return false;
    }

    private void AskUser(object recipient, GTAskUserMessage obj) {
        // The task is not awaited, so the messenger returns before the user answers; the answer
        // arrives only through the message's callback.
        _ = AskUserAsync(obj).ConfigureAwait(true);
    }

    private async Task AskUserAsync(GTAskUserMessage obj) {
        // WebBrowser controls are hosted windows drawn above WPF content, so they are collapsed
        // while the dialog shows and would otherwise cover it.
        if (obj.WebBrowser != null) {
            _ = GTDispatcherHelper.CheckBeginInvokeOnUI(() => {
                foreach (WebBrowser b in obj.WebBrowser) {
                    b.Visibility = Visibility.Collapsed;
                }
            });
        }

        var res = await _dialogCoordinator.ShowMessageAsync(this, obj.Title, obj.Message, obj.ButtonStyle,
                obj.DialogSettings)
            .ConfigureAwait(true);

        // Restored only after the user has answered.
        if (obj.WebBrowser != null) {
            _ = GTDispatcherHelper.CheckBeginInvokeOnUI(() => {
                foreach (WebBrowser b in obj.WebBrowser) {
                    b.Visibility = Visibility.Visible;
                }
            });
        }

        // A null callback means the result is dropped.
        obj.Callback?.Invoke(res);
    }

    /// <summary>
    /// Removes the closed id. The dialog itself closes only when the closed id is the one on screen,
    /// or no id is marked while a dialog exists, and no other queues remain. Otherwise the highest
    /// remaining id takes over the title, and its queued messages are replayed in order.
    /// </summary>
    private void CloseProgress(object recipient, GTCloseProgressDialogMessage obj) {
        var closeDialog = false;
        GTOpenProgressDialogMessage newTitle = null;
        // Both collections are changed together under this one lock.
        lock (_msgWaiting) {
            _ = _msgWaiting.Remove(obj.Id);
            _ = _waitingDialog.RemoveAll(x => x.Id == obj.Id);

            // Example: A opens the dialog and B, lower than A, opens later and waits with its
            // queue. Closing A leaves B's key, so the dialog stays; B becomes the title, its
            // queued messages are replayed, and its key and wait entry are removed, which sets the
            // current id back to None. Closing B then finds no keys, the None id and a live
            // controller, and so closes the dialog.
            if ((_currentOpenDialog == obj.Id || (_currentOpenDialog == GTShowMessageConst.None && _pdc != null)) &&
                _msgWaiting.Count == 0) {
                closeDialog = true;
            } else if (_waitingDialog.Count > 0) {
                var id = _waitingDialog.Max(x => x.Id);
                var nvo = _waitingDialog.First(x => x.Id == id);
                newTitle = nvo;

                if (_msgWaiting.ContainsKey(id)) {
                    var msgWaiting = _msgWaiting[id];
                    _currentOpenDialog = id;
                    while (msgWaiting.Count > 0) {
                        // Replayed inside the lock; in normal mode ShowProgress hands each message
                        // to a pool thread that takes this lock again, so those threads wait until
                        // it is released.
                        ShowProgress(null, msgWaiting.Dequeue());
                    }

                    _ = _msgWaiting.Remove(id);
                    _ = _waitingDialog.Remove(nvo);

                    if (_waitingDialog.Count == 0) {
                        _currentOpenDialog = GTShowMessageConst.None;
                    }
                }
            } else {
                _currentOpenDialog = GTShowMessageConst.None;
            }
        }

        // The title is set outside the lock, as SetTitle waits for the UI thread.
        if (newTitle != null) {
            _pdc?.SetTitle(newTitle.Title);
        }

        if (closeDialog) {
            DoCloseProgress();
            // DoCloseProgress only schedules the close, so the current id is reset here before the
            // dialog is actually gone.
            _currentOpenDialog = GTShowMessageConst.None;
        }
    }

    private void DoCloseProgress() {
        try {
            // Waits up to 8000 ms for a dialog creation in ShowProgressCoordinatorAsync; the
            // result is discarded and the close is scheduled either way.
            _ = Semaphore2.Wait(8000);

            Logger.Debug("Dialog closing event received.");
            // The close runs in the background, so the caller, which may hold a message dispatch,
            // is not blocked.
            _ = Task.Run(() => {
                var c = 0;
                // Polls every 10 ms, at most 500 times (about 5 s), until the dialog exists and no
                // open is still waiting.
                while ((_pdc == null || _waitingDialog.Count > 0) && c < 500) {
                    Thread.Sleep(10);
                    c++;
                }

                try {
                    Logger.Debug("Start closing dialog");

                    var task = _pdc?.CloseAsync();
                    var c1 = 0;
                    // Polls every 5 ms, at most 500 times (about 2.5 s), for CloseAsync to finish.
                    while (task?.IsCompleted == false && !task.IsCanceled && c1 < 500) {
                        Thread.Sleep(5);
                        c1++;
                    }

                    // All ids and queues are dropped, so the next OpenProgress starts from an
                    // empty state.
                    lock (_msgWaiting) {
                        _msgWaiting.Clear();
                        _currentOpenDialog = GTShowMessageConst.None;
                        _waitingDialog.Clear();
                    }

                    Logger.Debug("Dialog closed");
                    // With the controller null, the next open creates a new dialog.
                    _pdc = null;
                } catch { }
            });
        } catch (Exception ex) {
            Logger.Debug(ex);
        } finally {
            _ = Semaphore2.Release();
        }
    }

    private static void QuitCommandCmd() {
        // Only sends the shutdown message; its receivers do the actual shutdown.
        GTMessenger.Send(new GTShutdownMessage());
    }

    private void DoShowProgress(GTShowProgressDialogMessage obj) {
        // CalcProgress starts on a pool thread and is not awaited, so the callback below can run
        // before the update is applied.
        _ = ShowProgressAsync(obj).ConfigureAwait(false);
        obj.DoCallback();
    }

    private void FillLang() {
        var files = Directory.GetFiles(GTAppUtil.GetLocalizationDir(), "*.xaml");
        foreach (var file in files) {
            var fileInfo = Path.GetFileName(file);
            // Example: "Strings.de.xaml" gives "de", and "a.xaml" gives "xaml". Every match has at
            // least one dot, so index 1 exists; files whose part is "default" are skipped.
            var name = fileInfo.Split('.')[1];
            if (name != "default") {
                Lang.Add(fileInfo, name);
            }
        }
    }

    /// <summary>
    /// Opens or joins the single shared progress dialog. Each id gets one message queue, and a
    /// second open with the same id is ignored. The callback runs in the finally block, so the
    /// sender is notified even when opening throws. As in ShowProgress, the worker shows no dialog
    /// and only runs the callback.
    /// </summary>
    private void OpenProgress(object recipient, GTOpenProgressDialogMessage obj) {
        if (GTAbstractGlobals.CmdArgs.ContainsKey("gardenor:worker")) {
            obj.DoCallback();
            return;
        }

        // Runs on a pool thread, so the sender is not blocked while earlier opens hold the
        // semaphore.
        _ = Task.Run(() => {
            try {
                Semaphore.Wait();

                lock (_msgWaiting) {
                    if (_msgWaiting.ContainsKey(obj.Id)) {
                        // Returning here still runs the finally block, so the semaphore is
                        // released and the callback fires for a repeated id too.
                        return;
                    }

                    // An empty queue marks the id as open so that CalcProgress can queue its
                    // updates until the dialog exists.
                    _msgWaiting[obj.Id] = [];
                    _waitingDialog.Add(obj);
                }

                if (_pdc == null) {
                    var c = 0;
                    var task = ShowProgressCoordinatorAsync(obj);
                    // Waits up to 500 × 100 ms (about 50 s) for creation; on timeout it stops
                    // waiting, releases the semaphore and runs the callback while creation may
                    // still be in progress.
                    while (!task.IsCompleted && !task.IsCanceled && c < 500) {
                        Thread.Sleep(100);
                        c++;
                    }
                } else if (_currentOpenDialog < obj.Id) {
                    _currentOpenDialog = obj.Id;
                }
            } catch (Exception ex) {
                Logger.Debug(ex);
            } finally {
                _ = Semaphore.Release();
                obj.DoCallback();
            }
        });
    }

    private void SetProgressMessage(string message) {
        // Marshalled to the UI thread, where IsOpen is checked again, so a message arriving after
        // the dialog closed is dropped.
        _ = GTDispatcherHelper.CheckBeginInvokeOnUI(() => {
            if (_pdc?.IsOpen ?? false) {
                _pdc?.SetMessage(message);
            }
        });
    }

    private void SetProgressValue(double progress) {
        _ = GTDispatcherHelper.CheckBeginInvokeOnUI(() => {
            if (_pdc?.IsOpen ?? false) {
                _pdc?.SetProgress(progress);
            }
        });
    }

    private void ShowLogin(object recipient, GTShowLoginMessage obj) {
        // Not awaited, like AskUser; the login result reaches the sender only through the
        // callback.
        _ = ShowLoginAsync(obj).ConfigureAwait(true);
    }

    private async Task ShowLoginAsync(GTShowLoginMessage obj) {
        var res = await _dialogCoordinator.ShowLoginAsync(this, obj.Title, obj.Message, obj.LoginDialogSettings)
            .ConfigureAwait(true);
        obj.Callback?.Invoke(res);
    }

    private async Task ShowProgressAsync(GTShowProgressDialogMessage obj) {
        // Exceptions from CalcProgress are swallowed on the pool thread and never reach the
        // sender.
        var task = Task.Run(() => {
            try {
                CalcProgress(obj);
            } catch { }
        });

        await task.ConfigureAwait(false);
    }

    private void CalcProgress(GTShowProgressDialogMessage obj) {
        // An update applies when no id is current, when its id is not lower than the current one,
        // or when it is RestartLocal; otherwise it is queued. Example: current B and an update for
        // a lower A is queued under A, or dropped if A has no queue.
        if (_currentOpenDialog == GTShowMessageConst.None ||
            _currentOpenDialog == obj.Id || obj.Id >= _currentOpenDialog ||
            obj.Id == GTShowMessageConst.RestartLocal) {
            // The update's id takes over the dialog.
            _currentOpenDialog = obj.Id;

            if (_pdc != null) {
                SetProgressMessage(obj.Detail);

                // A progress of -1 updates only the text and leaves the bar unchanged.
                if (Math.Abs(obj.Progress - -1) > 0) {
                    SetProgressValue(obj.Progress);
                }
            } else {
                // No dialog yet: the update is queued under its id and replayed once
                // ShowProgressCoordinatorAsync has created the dialog.
                lock (_msgWaiting) {
                    if (_msgWaiting.ContainsKey(obj.Id)) {
                        _msgWaiting[obj.Id].Enqueue(obj);
                    }
                }
            }
        } else {
            lock (_msgWaiting) {
                if (_msgWaiting.ContainsKey(obj.Id)) {
                    _msgWaiting[obj.Id].Enqueue(obj);
                }
            }
        }
    }

    private async Task ShowProgressCoordinatorAsync(GTOpenProgressDialogMessage obj,
        bool closeable = false, MetroDialogSettings? settings = null) {
        // first wait because more than one Instance can call this method in sametime
        await Semaphore2.WaitAsync();
        try {
            lock (_msgWaiting) {
                // The id is added again if it has left the waiting list, so DoCloseProgress keeps
                // waiting while creation is under way.
                if (_waitingDialog.All(x => x.Id != obj.Id)) {
                    _waitingDialog.Add(obj);
                }
            }

            if (_pdc == null) {
                settings ??= new MetroDialogSettings();

                _currentOpenDialog = obj.Id;
                _pdc = await _dialogCoordinator.ShowProgressAsync(this, obj.Title, obj.Detail ?? string.Empty,
                        closeable, settings);
                // The bar stays indeterminate until the first update with a progress other than
                // -1.
                _pdc.SetIndeterminate();
                lock (_msgWaiting) {
                    // The id that opened the dialog is now current, so it no longer counts as
                    // waiting.
                    _ = _waitingDialog.Remove(obj);
                }

                Thread.Sleep(200);
            }

            // Only an id not lower than the current one sets the title; its queued updates are
            // then replayed through ShowProgress, which now finds a controller.
            if (_currentOpenDialog <= obj.Id) {
                _pdc?.SetTitle(obj.Title);

                lock (_msgWaiting) {
                    if (_msgWaiting.ContainsKey(obj.Id)) {
                        var msgWaiting = _msgWaiting[obj.Id];
                        while (msgWaiting.Count > 0) {
                            ShowProgress(null, msgWaiting.Dequeue());
                        }
                    }
                }
            }
        } finally {
            _ = Semaphore2.Release();
        }
    }
}
