/*
 * Starts a licensed application through a batch file and ties the launched process to a license.
 * Start checks the license first. StartProcess then checks out a license unless Education mode is
 * on, runs the batch file, and polls for a new process with the expected name. That process is
 * registered with the license manager, after an optional wait for its windows. Afterwards the
 * batch file is deleted unless delete is false or Debug mode is on.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Shared.AppStatus;
using Shared.DApp;
using Shared.DApp.Generic;
using Shared.Extensions;
using Shared.License;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Util;

namespace GARDENOR.Shared.DApp.Generic.ConfigTasks;

public class GTLicensedProcess<Lc> : Process where Lc : GTAbstractLicenseContext
{
  #region Constants

  private readonly NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();

  #endregion

  #region Public Methods and Operators

  public void Start(GTStartBehavior<Lc> behavior, GTAbstractLicenseContext starterContext, bool delete = true)
  {
    StartInfo.FileName = behavior.StartBatchFile;
    StartInfo.WorkingDirectory = behavior.WorkingDir;
    try
    {
      // An empty working directory is left as it is; otherwise a missing directory is created
      // before the start.
      if (!behavior.WorkingDir.IsEmpty() && !GTFileUtil.DirectoryExists(behavior.WorkingDir))
        Directory.CreateDirectory(behavior.WorkingDir);

      if (GTGlobals.LicenseManager.CheckLicense(behavior.LicenseContext))
        StartProcess(behavior, starterContext);
      else
        throw new GTHasNoValidLicenseException();
    }
    catch (GTHasNoValidLicenseException)
    {
      _logger.Error("No valid license found for {0}", behavior.LicenseContext.ApplicationName);
      Close();
      GTMessenger.Send(new GTAskUserMessage("Dialog_No_Valid_Lic", "Dialog_No_Valid_Lic_Info", null,
                                            behavior.LicenseContext.GetFailedLicenses()));
    }
    catch (Exception e)
    {
      _logger.Debug(e);
      _logger.Error("Error while starting {0}. Cause: {1}", behavior.LicenseContext.ApplicationName, e.Message);
      Close();
    }
    finally
    {
      if (delete && !GTGlobals.AppStatus.Contains(GTAppStates.Debug))
        GTFileUtil.Delete(behavior.StartBatchFile, true, true);
    }
  }

  #endregion

  #region Methods

  private void StartProcess(GTStartBehavior<Lc> behavior, GTAbstractLicenseContext starterContext)
  {
    EnableRaisingEvents = true;
    if (!GTGlobals.AppStatus.Contains(GTAppStates.Education) &&
        !GTGlobals.LicenseManager.CheckOutLicense(behavior.LicenseContext))
      throw new GTHasNoValidLicenseException();

    Start();
    // Without a process name there is nothing to look for, so no progress message, status or
    // license registration follows.
    if (behavior.ProcessName == null)
      return;
    var runningProcesses = Process.GetProcessesByName(behavior.ProcessName);

    var newProcesses = Process.GetProcessesByName(behavior.ProcessName);
    behavior.SendProgressMessage(behavior.ProgressMessage);
    // Close releases only this object's resources; it does not stop the started batch process.
    Close();
    if (behavior.FoundStatus != GTAppStates.DoNotSend)
      GTMessenger.Send(new GTAddAppStatus(behavior.FoundStatus));

    try
    {
      // Polls every 200 ms, for up to Timeout/200 rounds, until a process appears that was not in
      // the earlier snapshot. With the default Timeout of 50000 that is 250 rounds, about 50
      // seconds.
      for (int i = 0; i < (behavior.Timeout / 200) && newProcesses.Except(runningProcesses, new GTProcessComparator()).Count() == 0; i++)
      {
        // Without the splash wait, a single 250 ms pause replaces the polling.
        if (!behavior.WaitForSplashScreen)
        {
          Thread.Sleep(250);
          break;
        }

        Thread.Sleep(200);
        newProcesses = Process.GetProcessesByName(behavior.ProcessName);
      }

      // When no process with that name exists at all, the license context is registered with a
      // null process.
      if (newProcesses.Length == 0)
      {
        GTGlobals.LicenseManager.AddProcessToLicContext(behavior.LicenseContext, starterContext, null);
        return;
      }

      // ElementAt(0) throws if every process that was found was already in the snapshot. The catch
      // below only logs this, and no process is registered.
      var first = newProcesses.Except(runningProcesses, new GTProcessComparator()).ElementAt(0);
      WaitForSplashScreen(behavior, first);

      GTGlobals.LicenseManager.AddProcessToLicContext(behavior.LicenseContext, starterContext, first);
    }
    catch (Exception e)
    {
      _logger.Debug(e);
    }
  }

  private void WaitForSplashScreen(GTStartBehavior<Lc> behavior, Process runningProcesses)
  {
    if (!behavior.WaitForSplashScreen)
      return;
    try
    {
      var windows = GTWindowHandleInfoUtil.GetOpenWindowsFromPid(runningProcesses.Id);
      // Checks the process's windows every 100 ms, for up to Timeout/100 rounds, and stops once
      // there are more than ScreenCount. With ScreenCount 1 it waits for a second window.
      for (var i = 0; i < behavior.Timeout/100 && windows.Count <= behavior.ScreenCount; i++)
      {
        Thread.Sleep(100);
        windows = GTWindowHandleInfoUtil.GetOpenWindowsFromPid(runningProcesses.Id);
      }
    }
    catch (Exception e)
    {
      if (runningProcesses.HasExited)
        _logger.Error("Process has exited with code: {0}", runningProcesses.ExitCode);
      else
        _logger.Error(e, "Error while waitng for Splashscreen.");
    }
  }

  #endregion
}
