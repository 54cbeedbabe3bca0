using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NLog;
using Shared.AppStatus;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Util;

namespace GARDENOR.Shared.Config
{
    /// <summary>
    /// The messages to the users: the files of the information folder of the installation
    /// (GTAppUtil.GetRootInformationDir). config.db records which of them this user has read, by
    /// path, size and change time, so a changed file counts as unread again.
    /// </summary>
    public class GTUserMessageService
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public GTUserMessageService()
        {
            GTMessenger.Register<GTRequestAlertMessageCount>(this, Count);
            GTMessenger.Register<GTShowUserAlertMessage>(this, (_, _) => Show(true));
            GTMessenger.Register<GTStartMessengerMsg>(this, (_, _) => Show(false));
        }

        private static void Count(object recipient, GTRequestAlertMessageCount request)
        {
            var files = GetMessageFiles();
            request.Count = files.Count;
            request.UnreadCount = GetUnread(files).Count;
        }

        /// <summary>
        /// Shows every message (all, the Messages entry) or the unread ones (the start) and records
        /// the unread ones as read. A window-less start (worker or NoGui) has no window to show
        /// them in, so it leaves them unread.
        /// </summary>
        private static void Show(bool all)
        {
            if (GTGlobals.AppStatus.Contains(GTAppStates.Worker) || GTGlobals.AppStatus.Contains(GTAppStates.NoGui)) return;
            try
            {
                var files = GetMessageFiles();
                var unread = GetUnread(files);
                using var context = GTConfigContext.Create(GTConfigDb.GetDefaultPath());
                foreach (var file in all ? files : unread)
                {
                    GTMessenger.Send(new GTAskUserMessage(Path.GetFileNameWithoutExtension(file.FullName), File.ReadAllText(file.FullName)));
                    if (!unread.Contains(file)) continue;
                    context.TblReadMessages.Add(new Model.GTTblReadMessage
                    {
                        MessagePath = file.FullName,
                        MessengerName = file.Directory?.Name,
                        LastChanged = file.LastWriteTimeUtc.ToString("o"),
                        Length = file.Length,
                        TimeRead = DateTime.UtcNow.ToString("o")
                    });
                }

                context.SaveChanges();
            }
            catch (Exception e)
            {
                Logger.Debug(e);
            }
        }

        private static List<FileInfo> GetMessageFiles()
        {
            var folder = GTAppUtil.GetRootInformationDir();
            return Directory.Exists(folder)
                ? new DirectoryInfo(folder).GetFiles("*", SearchOption.AllDirectories).ToList()
                : new List<FileInfo>();
        }

        private static List<FileInfo> GetUnread(List<FileInfo> files)
        {
            if (files.Count == 0) return files;

            try
            {
                using var context = GTConfigContext.Create(GTConfigDb.GetDefaultPath());
                var read = context.TblReadMessages.ToList();
                return files.Where(f => !read.Any(r => r.MessagePath == f.FullName && r.Length == f.Length && r.LastChanged == f.LastWriteTimeUtc.ToString("o"))).ToList();
            }
            catch (Exception e)
            {
                Logger.Debug(e);
                return files;
            }
        }
    }
}
