/*
 * Handles commands sent to the running application through the service contract and turns each
 * into a log entry and an in-process message. Sync notifications add or remove the matching
 * application status. Start requests clean the project name before forwarding it. Satellite calls
 * receive a named-pipe endpoint derived from their token.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.ServiceModel;
using System.Threading;
using System.Windows;
using GARDENOR.Shared.Config;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.DB.Model;
using NLog;
using Shared;
using Shared.AppStatus;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;

namespace GARDENOR.Comm
{
    public class GTMainServiceContract : IGTMainService
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returns true only when the token equals the one GTCommUtil.GenerateToken produces in
        /// this process, using an ordinal comparison.
        /// </summary>
        public bool AreYouThere(string token)
        {
            return string.Equals(GTCommUtil.GenerateToken(), token);
        }

        public void BringToForeGround(string token)
        {
            Logger.Info("Received command: Show Window");
            GTMessenger.Send<GTWindowStateMessage>();
        }

        /// <summary>
        /// Announces the selected database first, then queues the minimize message through the UI
        /// dispatcher.
        /// </summary>
        public void InvokeStartValidateProjects(string token)
        {
            Logger.Info("Received command: Validate Projects");
            SendDatabaseSelected();
            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
                GTMessenger.Send(new GTWindowStateMessage(WindowState.Minimized)));
        }

        public void StartProject(string token, string name, string cmdArgs)
        {
            // Each character that is invalid in a file name becomes '_', so "Plan:A" turns into
            // "Plan_A". cmdArgs is forwarded unchanged.
            name = Secure(name);
            Logger.Info("Received command: Start project {0} with arguments {1}", name, cmdArgs);
            GTMessenger.Send(new GTStartProjectMessage(name, cmdArgs));
        }

        /// <summary>
        /// SyncContinued clears SyncPaused and SyncFinished clears SyncRunning, which undoes the
        /// statuses that SyncPaused and SyncStarted add.
        /// </summary>
        public void SyncContinued(string token)
        {
            GTMessenger.Send(new GTRemoveAppStatus(GTAppStates.SyncPaused));
        }

        public void SyncFinished(string token)
        {
            GTMessenger.Send(new GTRemoveAppStatus(GTAppStates.SyncRunning));
        }

        public void SyncPaused(string token)
        {
            GTMessenger.Send(new GTAddAppStatus(GTAppStates.SyncPaused));
        }

        public void SyncStarted(string token)
        {
            GTMessenger.Send(new GTAddAppStatus(GTAppStates.SyncRunning));
        }

        private static readonly char[] InvalidFileNameChars = Path.GetInvalidFileNameChars();

        private static readonly List<string> endpoints = new List<string>();

        /// <summary>
        /// Derives the pipe name from the token and records it in a static list shared by all
        /// instances before returning it.
        /// </summary>
        public string AmISatellite(string token)
        {
            var endpoint = GTCommUtil.GenerateNamedPipe(token);
            endpoints.Add(endpoint);
            return endpoint;
        }
        private static string Secure(string name)
        {
            var secure = name;
            foreach (var invalidChar in InvalidFileNameChars)
            {
                secure = secure.Replace(invalidChar, '_');
            }

            return secure;
        }
        private static void SendDatabaseSelected()
        {
            // Waits 300 ms and sends the database directory and file name. If that throws, it
            // waits and retries once, and a second failure is swallowed.
            try
            {
                Thread.Sleep(300);
                GTMessenger.Send(new GTDbSelectedMessage(
                    Path.GetDirectoryName(GTDataBase.GetInstance().DatabasePath),
                    Path.GetFileName(GTDataBase.GetInstance().DatabasePath)));
            }
            catch
            {
                try
                {
                    Thread.Sleep(300);
                    GTMessenger.Send(new GTDbSelectedMessage(
                        Path.GetDirectoryName(GTDataBase.GetInstance().DatabasePath),
                        Path.GetFileName(GTDataBase.GetInstance().DatabasePath)));
                }
                catch
                {
                    //Ignore
                }
            }
        }
    }
}
