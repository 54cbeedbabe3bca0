using System;
using System.Collections.Generic;
using System.Linq;

namespace Shared
{
    /// <summary>
    /// The program's command line. Switches look like -gardenor:admin or -gardenor:units=3,7,12
    /// (GTCommandArgs): the key is the text after the leading '-' or '/' up to the first '=',
    /// matched without regard to case, and a switch without '=' has the value "true". Arguments
    /// that are no switch are kept in their order, so they can be handed on.
    /// </summary>
    public class GTCmdArgHandler
    {
        private readonly Dictionary<string, string> _args = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        private readonly List<string> _rawArgs = new List<string>();

        /// <summary>
        /// The value of a switch, or an empty string when it is not given.
        /// </summary>
        public string this[string key] => GetCmdArg(key);

        /// <summary>
        /// Reads the arguments as Environment.GetCommandLineArgs gives them: the first one, the
        /// program itself, is skipped.
        /// </summary>
        public void CreateCommandLineArgs(string[] args)
        {
            _args.Clear();
            _rawArgs.Clear();
            foreach (var arg in (args ?? new string[0]).Skip(1))
            {
                if (string.IsNullOrWhiteSpace(arg))
                {
                    continue;
                }

                _rawArgs.Add(arg);
                if (arg[0] != '-' && arg[0] != '/')
                {
                    continue;
                }

                var sep = arg.IndexOf('=');
                var key = sep < 0 ? arg.Substring(1) : arg.Substring(1, sep - 1);
                _args[key] = sep < 0 ? "true" : arg.Substring(sep + 1);
            }
        }

        public bool ContainsKey(string key) => _args.ContainsKey(key);

        public string GetCmdArg(string key) => _args.TryGetValue(key, out var value) ? value : string.Empty;

        /// <summary>
        /// The command line to start the program again: every argument but the project switches
        /// (gardenor:p, p), the admin switch (unless withAdmin) and the restart delay; a
        /// restartDelay of 0 or more adds -gardenor:restartDelay with that many milliseconds.
        /// </summary>
        public string CommandArgsToString(bool withAdmin = false, int restartDelay = -1)
        {
            var args = _rawArgs.Where(x => !IsSwitch(x, GTCommandArgs.RestartDelay)
                                           && !IsSwitch(x, GTCommandArgs.ProjectGardenor) && !IsSwitch(x, GTCommandArgs.Project)
                                           && (withAdmin || !IsSwitch(x, GTCommandArgs.AdminGardenor)))
                               .Select(Quote)
                               .ToList();
            if (restartDelay >= 0)
            {
                args.Add("-" + GTCommandArgs.RestartDelay + "=" + restartDelay);
            }

            return string.Join(" ", args);
        }

        /// <summary>
        /// The arguments but the switches that contain filter, e.g. with ":" every argument but the
        /// switches holding a ':' (-gardenor:..., -g:...), to be handed on to a CAD program; paths
        /// such as C:\trail.txt stay.
        /// </summary>
        public string FilteredArgsAsString(string filter)
        {
            return string.Join(" ", _rawArgs.Where(x => x[0] != '-' && x[0] != '/' || x.IndexOf(filter, StringComparison.Ordinal) < 0).Select(Quote));
        }

        private static bool IsSwitch(string arg, string key)
        {
            if (arg.Length < 2 || (arg[0] != '-' && arg[0] != '/'))
            {
                return false;
            }

            var sep = arg.IndexOf('=');
            var name = sep < 0 ? arg.Substring(1) : arg.Substring(1, sep - 1);
            return string.Equals(name, key, StringComparison.OrdinalIgnoreCase);
        }

        private static string Quote(string arg) => arg.IndexOf(' ') >= 0 && !arg.StartsWith("\"") ? "\"" + arg + "\"" : arg;
    }
}
