/*
 * Runs an external authentication provider program as a child process and turns its standard
 * output into shadow users, groups and user–group associations in the database. The constructor
 * reads the standard system environment with id 1, writes its provider config bytes to a .cfg file
 * in the provider folder and fixes the executable path; if that environment is missing, both paths
 * stay null. Each public operation first checks that the executable exists and passes
 * GTSigVerify.IsTrusted. It then runs StartProvider with an operation flag and reads the collected
 * output lines through GetResult. The first line carries a status or message, and later lines
 * carry JSON.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using NLog;
using Shared.DB.Model;
using Shared.Extensions;
using Shared.Util;
using Newtonsoft.Json;
using Database.Model.Templates.System;
using Shared.i18n;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.Util;

namespace GARDENOR
{
    public class GTCustomAuthRequester
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly string _provConfig;
        private readonly string _provExe;
        private readonly string _pwd;
        /// <summary>
        /// Output buffer shared by all runs: StartProvider clears it and ReceivedOutput fills it,
        /// so a run's output must be read before the next run starts.
        /// </summary>
        private readonly StringBuilder _result = new StringBuilder();
        private readonly string _userName;

        public GTCustomAuthRequester(string userName, string pwd)
        {
            _userName = userName;
            _pwd = pwd;
            // If there is no system environment row with id 1, the constructor returns early with
            // _provConfig and _provExe null; File.Exists(null) is false, so later calls stop at
            // their existence check.
            var sysEnv = GTDataBase.GetInstance().GetSystemEnv<IGTStandardSystemEnvs>(1);
            if (sysEnv == null) return;

            var providerFolder = GTAppUtil.GetAuthProviderFolder();
            // The folder is created first so that writing the config file can succeed.
            if (!GTFileUtil.DirectoryExists(providerFolder)) Directory.CreateDirectory(providerFolder);

            var provider = sysEnv.AuthProvider;
            // The config file is named after the provider without its extension, for example
            // provider "auth.exe" gives "auth.cfg" in the same folder.
            _provConfig = Path.Combine(providerFolder, Path.GetFileNameWithoutExtension(provider) + ".cfg");
            // A failed write is only logged, so the provider may still run with an old config file
            // or none at all.
            WriteProviderConfig(sysEnv.AuthProviderConfig);
            _provExe = Path.Combine(providerFolder, provider);
        }

        /// <summary>
        /// Returns the first output line as the login answer. When there are at least two lines,
        /// the user and groups are saved as well. For example, output "1", userJson, x, groupsJson
        /// returns "1" and sets the current user.
        /// </summary>
        public string ExecuteLogin()
        {
            if (!File.Exists(_provExe)) return GTLangUtil.GetTranslation("Login_Error_ProviderNotFound", _provExe);

            if (!Shared.VerifySignature.GTSigVerify.IsTrusted(_provExe))
                return GTLangUtil.GetTranslation("Login_Error_WrongSignature");

            // No extra argument means a plain login run.
            StartProvider("");
            var result = GetResult();
            // Parsing needs a second line; ParseLoginResponse reads the user from index 1 and
            // groups from index 3, and ignores index 2.
            if (result.Length > 1) ParseLoginResponse(result);
            return result.Any() ? result[0] : GTLangUtil.GetTranslation("Login_Error_NoResponse");
        }

        public void GetAllGroupsAndSaveUserAssoc()
        {
            if (!File.Exists(_provExe)) return;
            if (!Shared.VerifySignature.GTSigVerify.IsTrusted(_provExe)) return;
            StartProvider("-groups");
            var result = GetResult();
            var groupId = string.Empty;
            // After status lines "0", "1", "2" and blank lines are dropped, the remaining lines
            // alternate: group JSON, then a JSON array of that group's users.
            foreach (var line in result.Select(x => x.Trim()).Where(line => !line.IsEmpty() && line != "0" && line != "1" && line != "2"))
            {
                if (string.IsNullOrEmpty(groupId))
                {
                    // SaveGroup returns an empty id when the group line fails to parse, so the
                    // next line is read as a group again.
                    groupId = SaveGroup(line);
                    continue;
                }
                SaveUsersAndAssoc(groupId, line);
                // Resetting the id makes the next line start a new group/users pair.
                groupId = string.Empty;
            }
        }

        public List<GTShadowCustomUserEntity> GetAllUsers()
        {
            if (!File.Exists(_provExe)) return new List<GTShadowCustomUserEntity>(0);
            if (!Shared.VerifySignature.GTSigVerify.IsTrusted(_provExe)) return new List<GTShadowCustomUserEntity>(0);
            StartProvider("-users");
            var result = GetResult();
            try
            {
                // result[0] is read first, so empty output throws here and the catch returns an
                // empty list; any output other than "1" followed by a JSON line also gives an
                // empty list.
                if (result[0].Trim() != "1" || result.Length < 2)
                    return new List<GTShadowCustomUserEntity>(0);

                var users = JsonConvert.DeserializeObject<List<GTShadowCustomUserEntity>>(result[1]);
                return users;
            }
            catch
            {
                return new List<GTShadowCustomUserEntity>(0);
            }
        }

        private string[] GetResult()
        {
            // AppendLine writes the platform newline, which is normalised here; empty entries are
            // removed, so indexes count only non-empty lines.
            return _result.ToString().Replace("\r\n", "\n").Split(new[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Any exception is swallowed, so if a later step fails, the current user may already be
        /// set while the groups are only partly saved.
        /// </summary>
        private static void ParseLoginResponse(string[] lines)
        {
            try
            {
                var userJson = lines[1];
                var user = JsonConvert.DeserializeObject<GTShadowCustomUserEntity>(userJson);
                // The current user becomes whatever CreateShadowCustomUser returns, not the
                // deserialized object itself.
                GTGlobals.CurrentUser = GTDataBase.GetInstance().CreateShadowCustomUser(user);
                if (lines.Length < 4) return;

                var groupJson = lines[3];
                var groups =
                    JsonConvert.DeserializeObject<List<GTShadowCustomGroupEntity>>(groupJson);
                foreach (var group in groups)
                {
                    GTDataBase.GetInstance().CreateShadowCustomGroup(group);
                    var userGroupAssoc = new GTCustomUserGroupAssocEntity
                    {
                        UserId = user.Id,
                        GroupId = group.Id
                    };
                    GTDataBase.GetInstance().CreateCustomUserGroupAssoc(userGroupAssoc);
                }
            }
            catch
            {
                // ignored
            }
        }

        private void ReceivedOutput(object sender, DataReceivedEventArgs e)
        {
            // Null data marks the end of the redirected output stream.
            if (e.Data == null) return;
            _result.AppendLine(e.Data.Trim());
        }

        private static string SaveGroup(string json)
        {
            try
            {
                var group = JsonConvert.DeserializeObject<GTShadowCustomGroupEntity>(json);
                GTDataBase.GetInstance().CreateShadowCustomGroup(group);
                // The id links the group to the users on the following line; an empty string
                // signals failure.
                return group.Id;
            }
            catch
            {
                return string.Empty;
            }
        }

        private static void SaveUsersAndAssoc(string groupId, string json)
        {
            try
            {
                // Every user in the array is stored and associated with groupId; a parse error
                // skips the whole line.
                var users = JsonConvert.DeserializeObject<List<GTShadowCustomUserEntity>>(json);
                foreach (var user in users)
                {
                    GTDataBase.GetInstance().CreateShadowCustomUser(user);
                    GTDataBase.GetInstance().CreateCustomUserGroupAssoc(new GTCustomUserGroupAssocEntity
                    {
                        UserId = user.Id,
                        GroupId = groupId
                    });
                }
            }
            catch
            {
                // ignored
            }
        }

        private void StartProvider(string args)
        {
            // The buffer is cleared so that GetResult sees only this run's output.
            _result.Clear();
            Process authProvider = new Process
            {
                StartInfo =
                {
                    StandardOutputEncoding = Encoding.GetEncoding(CultureInfo.CurrentCulture.TextInfo.OEMCodePage),
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true,
                    FileName = _provExe,
                    Arguments = "-u=" + QuoteArgument(_userName) + " -p=" + QuoteArgument(_pwd) + " -config=" + QuoteArgument(_provConfig) + " " + args
                }
            };
            // set up output redirection
            authProvider.OutputDataReceived += ReceivedOutput;
            // start process and wait for it to finish
            authProvider.Start();

            // Asynchronous line reading can start only after Start, and it delivers each line to
            // ReceivedOutput.
            authProvider.BeginOutputReadLine();

            // The parameterless WaitForExit blocks without a timeout and also waits for the
            // redirected output to be fully read, so _result is complete when this returns.
            authProvider.WaitForExit();
        }

        /// <summary>
        /// Builds one Windows command-line argument. Backslashes are literal unless a quote
        /// follows: before a quote they are doubled and one more is added to escape it, and
        /// trailing backslashes are doubled because the closing quote follows. Example: a\"b
        /// becomes "a\\\"b", C:\d\ becomes "C:\d\\", and null becomes "".
        /// </summary>
        private static string QuoteArgument(string value)
        {
            var quoted = new StringBuilder("\"");
            var backslashes = 0;
            foreach (var ch in value ?? string.Empty)
            {
                if (ch == '\\')
                {
                    backslashes++;
                    continue;
                }

                if (ch == '"')
                {
                    quoted.Append('\\', backslashes * 2 + 1);
                    quoted.Append('"');
                }
                else
                {
                    quoted.Append('\\', backslashes);
                    quoted.Append(ch);
                }

                backslashes = 0;
            }

            // Trailing backslashes are doubled so they do not escape the closing quote.
            quoted.Append('\\', backslashes * 2);
            quoted.Append('"');
            return quoted.ToString();
        }

        private void WriteProviderConfig(byte[] content)
        {
            try
            {
                // Overwrites the config file on every construction.
                File.WriteAllBytes(_provConfig, content);
            }
            catch (Exception e)
            {
                Logger.Info("Could not write authentication provider config.");
                Logger.Error(e);
            }
        }
    }
}
