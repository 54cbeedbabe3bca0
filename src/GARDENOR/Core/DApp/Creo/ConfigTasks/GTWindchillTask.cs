using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Api.Enums.ELROTRA;
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.Creo;
using GARDENOR.Shared.DApp.Creo.ConfigTasks.wt;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.Logging;
using Shared.DApp.Generic;
using Shared.Enums.ELROTRA;
using Shared.Extensions;

namespace GARDENOR.Core.DApp.Creo.ConfigTasks
{
    /// <summary>
    /// Windchill step of a Creo start. The process task passes the project's Windchill server,
    /// URL, workspace and context to Creo as the GARDENOR_WC* variables; this task checks those
    /// settings with the rules of the Windchill settings page (GTWindchillViewModel) and, before
    /// the start, registers the project's server in the .Settings folder of PTC_WF_ROOT: it reads
    /// the servers already registered there (the server database, an XML file) and writes the
    /// server database and the active server configuration from their templates, filled with the
    /// session values. The templates are not shipped: a missing template or server database is
    /// logged and its file left as it is. Nothing here stops the start or changes the project's
    /// error state.
    /// </summary>
    internal class GTWindchillTask : GTGenericCreoTask
    {
        public override void OnValidate(IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj, GTCreoApp app)
        {
            var p = prj.Prj;
            var logMessages = new List<string> { new string('*', 10), "\tStart check Windchill settings" };

            // The settings page requires these values only with search mode Yes; in every other
            // mode Creo does not work against Windchill and nothing is checked.
            if (p.TbxSearchMode != GTTbxSearchMode.Yes)
            {
                logMessages.Add("\tWindchill search mode is " + p.TbxSearchMode + ", nothing to check");
            }
            else
            {
                logMessages.Add("\tServer name: " + p.ElrotraWcSrvName);
                logMessages.Add("\tServer URL: " + p.ElrotraWcSrvUrl);
                logMessages.Add("\tWorkspace: " + p.ElrotraWcWs);
                logMessages.Add("\tContext: " + p.ElrotraWcContext + " (" + p.ElrotraWcContextType + ")");

                if (p.ElrotraWcSrvName.IsEmpty())
                    Warn(logMessages, "\tWindchill server name is not set");
                if (!p.ElrotraWcSrvUrl.IsValidHttpUrl(true))
                    Warn(logMessages, "\tWindchill server URL is not a valid http URL: " + p.ElrotraWcSrvUrl);
                if (p.ElrotraWcWs.IsEmpty())
                    Warn(logMessages, "\tWindchill workspace is not set");
                if (!p.PtcWfRoot.IsEmpty() && !p.PtcWfRoot.IsValidPath())
                    Warn(logMessages, "\tPTC_WF_ROOT is not a valid path: " + p.PtcWfRoot);
                if (!p.PtcWfCache.IsEmpty() && !p.PtcWfCache.IsValidPath())
                    Warn(logMessages, "\tPTC_WF_CACHE is not a valid path: " + p.PtcWfCache);
            }

            logMessages.Add("\tFinished check Windchill settings");
            logMessages.Add(new string('*', 10));
            JalleMexLogger.GetInstance().AddMessage(p.IntProjectId, JalleMexType.Creo, logMessages);
        }

        public override void OnBeforeDo(IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj, GTCreoApp app)
        {
            var p = prj.Prj;
            if (p.TbxSearchMode != GTTbxSearchMode.Yes || p.ElrotraWcSrvName.IsEmpty() || p.PtcWfRoot.IsEmpty()) return;

            var logMessages = new List<string> { new string('*', 10), "\tStart register Windchill server " + p.ElrotraWcSrvName };
            var workingDir = Path.Combine(app.ResolveSetting(p.PtcWfRoot ?? string.Empty), ".Settings");
            var session = new Dictionary<string, string>
            {
                [GTWtConsts.SessionWindchillWorkingDir] = workingDir,
                [GTWtConsts.SessionWindchillDb3File] = Path.Combine(workingDir, Path.GetFileNameWithoutExtension(GTWtConsts.QualifierMgrDb3Vm)),
                [GTWtConsts.SessionWindchillActiveServerCfg] = Path.Combine(workingDir, Path.GetFileNameWithoutExtension(GTWtConsts.QualifierActiveServerVm)),
                [GTWtConsts.ServerActiveName] = p.ElrotraWcSrvName,
                [GTWtConsts.LocationString] = p.ElrotraWcSrvUrl,
                [GTWtConsts.Workspace] = p.ElrotraWcWs,
                [GTWtConsts.Context] = p.ElrotraWcContext,
                [GTWtConsts.ContextType] = ((int)p.ElrotraWcContextType).ToString(),
                [GTWtConsts.Online] = (p.ElrotraWcSetOnline == GTYesNo.Yes).ToString().ToLower()
            };
            try
            {
                ReadRegisteredServers(session, logMessages);
                WriteFromTemplate(app.AppDefinition.GetWtTemplate(), session[GTWtConsts.SessionWindchillDb3File], session, logMessages);
                WriteFromTemplate("GARDENOR.Resources." + GTWtConsts.QualifierActiveServerVm, session[GTWtConsts.SessionWindchillActiveServerCfg], session, logMessages);
            }
            catch (Exception e)
            {
                Logger.Error(e);
                logMessages.Add("\tRegistering the Windchill server failed: " + e.Message);
            }

            logMessages.Add("\tFinished register Windchill server");
            logMessages.Add(new string('*', 10));
            JalleMexLogger.GetInstance().AddMessage(p.IntProjectId, JalleMexType.Creo, logMessages);
        }

        /// <summary>
        /// The servers of the server database: their number, the selected one and the id of the
        /// project's server when it is registered already.
        /// </summary>
        private static void ReadRegisteredServers(Dictionary<string, string> session, List<string> logMessages)
        {
            var file = session[GTWtConsts.SessionWindchillDb3File];
            session[GTWtConsts.ServerCount] = "0";
            if (!File.Exists(file))
            {
                Warn(logMessages, "\tNo Windchill server database " + file + ", no server registered yet");
                return;
            }

            var doc = new XmlDocument();
            doc.Load(file);
            var entries = doc.SelectNodes(GTWtConsts.ServersNodesInfoEntry)?.Cast<XmlNode>().ToList() ?? new List<XmlNode>();
            session[GTWtConsts.ServerCount] = entries.Count.ToString();
            session[GTWtConsts.ServerActiveId] = doc.SelectSingleNode(GTWtConsts.ServersInfoSelectedServer)?.Value ?? string.Empty;
            foreach (var entry in entries)
            {
                var name = entry[GTWtConsts.NameString]?.InnerText;
                logMessages.Add("\tRegistered server " + name + " at " + entry[GTWtConsts.LocationString]?.InnerText);
                if (string.Equals(name, session[GTWtConsts.ServerActiveName], StringComparison.OrdinalIgnoreCase))
                    session[GTWtConsts.ServerActiveId] = entry[GTWtConsts.Id]?.InnerText ?? session[GTWtConsts.ServerActiveId];
            }
        }

        /// <summary>
        /// Fills the $name and ${name} references of the template (an embedded resource) with the
        /// session values, the longest names first, and writes the result to the target.
        /// </summary>
        private static void WriteFromTemplate(string template, string target, Dictionary<string, string> session, List<string> logMessages)
        {
            using var stream = typeof(GTWindchillTask).Assembly.GetManifestResourceStream(template);
            if (stream == null)
            {
                Warn(logMessages, "\tWindchill template " + template + " not found, " + target + " is not written");
                return;
            }

            using var reader = new StreamReader(stream);
            var text = reader.ReadToEnd();
            foreach (var pair in session.OrderByDescending(x => x.Key.Length))
                text = text.Replace("${" + pair.Key + "}", pair.Value).Replace("$" + pair.Key, pair.Value);
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.WriteAllText(target, text);
            logMessages.Add("\tWritten " + target);
        }

        private static void Warn(List<string> logMessages, string message)
        {
            Logger.Warn(message.Trim());
            logMessages.Add(message);
        }
    }
}
