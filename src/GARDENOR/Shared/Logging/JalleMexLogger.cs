using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GARDENOR.Shared.DApp.Generic;
using NLog;
using Shared.Util;

namespace GARDENOR.Shared.Logging
{
    /// <summary>
    /// Collects what the validation and start of each project reports and writes it to one log
    /// file a project, in the folder "projectlogs" of the user home
    /// (&lt;type&gt;-&lt;id&gt;.log, the project's name in its first line). Safe to call from any thread.
    /// </summary>
    public sealed class JalleMexLogger
    {
        private const string FolderName = "projectlogs";

        private static readonly Lazy<JalleMexLogger> Instance = new Lazy<JalleMexLogger>(() => new JalleMexLogger());

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly ConcurrentDictionary<(JalleMexType Type, long Id), ConcurrentQueue<string>> _messages =
            new ConcurrentDictionary<(JalleMexType Type, long Id), ConcurrentQueue<string>>();

        private readonly ConcurrentDictionary<(JalleMexType Type, long Id), string> _names =
            new ConcurrentDictionary<(JalleMexType Type, long Id), string>();

        private JalleMexLogger()
        {
        }

        public static JalleMexLogger GetInstance() => Instance.Value;

        /// <summary>
        /// Adds the lines to the project's log; gives false when there was nothing to add.
        /// </summary>
        public bool AddMessage(long projectId, JalleMexType type, IEnumerable<string> messages)
        {
            var lines = messages?.Where(x => x != null).ToList() ?? new List<string>();
            if (lines.Count == 0)
            {
                return false;
            }

            var queue = _messages.GetOrAdd((type, projectId), _ => new ConcurrentQueue<string>());
            foreach (var line in lines)
            {
                queue.Enqueue(line);
            }

            return true;
        }

        public bool AddMessage(long projectId, JalleMexType type, string message) => AddMessage(projectId, type, new[] { message });

        /// <summary>
        /// Writes the project's log file anew with all that was collected for it.
        /// </summary>
        public void LogProjectToFile(long projectId, JalleMexType type, string name)
        {
            _names[(type, projectId)] = name;
            Write((type, projectId));
        }

        /// <summary>
        /// Writes the log file of every project that has collected something.
        /// </summary>
        public void LogAllProjects()
        {
            foreach (var key in _messages.Keys.ToList())
            {
                Write(key);
            }
        }

        private void Write((JalleMexType Type, long Id) key)
        {
            try
            {
                var folder = Path.Combine(GTAppUtil.GetUserHome(), FolderName);
                Directory.CreateDirectory(folder);
                _names.TryGetValue(key, out var name);
                var lines = new List<string> { $"{key.Type} {key.Id} {name}".TrimEnd(), DateTime.Now.ToString("s") };
                if (_messages.TryGetValue(key, out var queue))
                {
                    lines.AddRange(queue);
                }

                File.WriteAllLines(Path.Combine(folder, $"{key.Type}-{key.Id}.log"), lines);
            }
            catch (Exception e)
            {
                Logger.Debug(e);
            }
        }
    }
}
