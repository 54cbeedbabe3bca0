/*
 * Settings for one GTLicensedProcess.Start call: which batch file to run and where, under which
 * license, and how to find and wait for the launched process.
 */
using System;
using Shared.AppStatus;
using Shared.License;

namespace GARDENOR.Shared.DApp.Generic.ConfigTasks;

#nullable enable

public class GTStartBehavior<Lc> where Lc : GTAbstractLicenseContext
{
  #region Constants

  /// <summary>
  /// Optional callback; SendProgressMessage does nothing when it is null.
  /// </summary>
  private readonly Action<string>? _sendProgressMessage;

  internal readonly string StartBatchFile;

  internal readonly string WorkingDir;

  #endregion

  #region Public Properties

  internal GTAppStates FoundStatus { get; }

  internal Lc LicenseContext { get; }

  public long Pid { get; set; }

  /// <summary>
  /// Stays null with the short constructor, which makes StartProcess return right after starting
  /// the batch file.
  /// </summary>
  internal string ProcessName { get; }

  internal string ProgressMessage { get; }

  /// <summary>
  /// The splash wait ends once the process has more windows than this count.
  /// </summary>
  internal int ScreenCount { get; }

  /// <summary>
  /// Given in milliseconds. The process search runs Timeout/200 rounds and the window wait runs
  /// Timeout/100 rounds.
  /// </summary>
  internal int Timeout { get; }

  internal bool WaitForSplashScreen { get; }

  #endregion

  #region Constructors and Destructors

  public GTStartBehavior(long pid, Lc licenseContext, string workingDir, string startBatchFile, string? processName,
    GTAppStates foundStatus, string progressMessage, Action<string>? sendProgressMessage, bool waitForSplashScreen = false,
    int timeout = 50000, int screenCount = 1) : this(licenseContext, workingDir, startBatchFile)
  {
    Pid = pid;
    ProcessName = processName;
    FoundStatus = foundStatus;
    ProgressMessage = progressMessage;
    _sendProgressMessage = sendProgressMessage;
    WaitForSplashScreen = waitForSplashScreen;
    Timeout = timeout;
    ScreenCount = screenCount;
  }

  public GTStartBehavior(Lc licenseContext, string workingDir, string startBatchFile)
  {
    LicenseContext = licenseContext;
    WorkingDir = workingDir;
    StartBatchFile = startBatchFile;
  }

  #endregion

  #region Public Methods and Operators

  public void SendProgressMessage(string msg)
  {
    _sendProgressMessage?.Invoke(msg);
  }

  #endregion
}
