/*
 * Collects string keys for server data in three regions: XPath queries and element or attribute
 * names for XML, keys for session values, and Velocity logging and template names. Values that
 * begin with // are XPath expressions; the rest are bare names.
 */
namespace GARDENOR.Shared.DApp.Creo.ConfigTasks.wt
{
    public static class GTWtConsts
    {
        #region Xml

        /// <summary>
        /// The leading // makes this an XPath that matches active_server elements at any depth.
        /// Bare names such as auxiliary_server select only children of the current node.
        /// </summary>
        public const string ActiveServer = "//active_server";
        public const string AuxiliaryServer = "auxiliary_server";
        public const string Context = "context";
        public const string ContextType = "context_type";
        public const string HasLicense = "has_license";
        public const string Id = "id";
        public const string IsAvailable = "is_available";
        public const string IsOnline = "is_online";
        public const string Item = "//item";
        public const string Label = "label";
        public const string LocationString = "location";
        public const string NameString = "name";
        public const string Online = "online";
        public const string Pointer = "pointer";
        public const string ProType = "pro_type";
        public const string ServersInfoSelectedServer = "//servers_info/@selected_server";
        /// <summary>
        /// XPath names are case-sensitive, so the upper-case ENTRY must match the XML exactly.
        /// </summary>
        public const string ServersNodesInfoEntry = "//servers_nodes_info_ENTRY";
        public const string ServersString = "servers";
        public const string ServerVersion = "server_version";
        public const string Type = "type";
        public const string Windchill = "Windchill";
        public const string Workspace = "workspace";
        public const string WsAvalOffline = "ws_aval_offline";
        public const string WsLocked = "ws_locked";

        #endregion

        #region Session

        /// <summary>
        /// These three keys are camel-case; the keys below are dotted paths starting with
        /// "session.".
        /// </summary>
        public const string ServerActiveId = "serverActiveId";
        public const string ServerActiveName = "serverActiveName";
        public const string ServerCount = "serverCount";
        public const string SessionReplacementWindchill = "session.replacement.windchill";
        public const string SessionWindchillActiveServerCfg = "session.windchill.activeServerCfg";
        public const string SessionWindchillDb3File = "session.windchill.db3File";
        public const string SessionWindchillDbFile = "session.windchill.dbFile";
        public const string SessionWindchillEnv = "session.windchill.env";
        public const string SessionWindchillWorkingDir = "session.windchill.workingDir";       

        #endregion

        #region Velocity

        /// <summary>
        /// This is a fully qualified Java class name, so package and case must match that class
        /// exactly.
        /// </summary>
        public const string OrgApacheVelocityRuntimeLogLog4JLogChute =
            "org.apache.velocity.runtime.log.Log4JLogChute";

        public const string QualifierActiveServerVm = "activeServerCfg.vm";
        public const string QualifierConfigVm = "config.vm";
        public const string QualifierMgrDb3Vm = "mgr_db3.vm";
        public const string QualifierMgrDbVm = "mgr_db.vm";
        public const string RuntimeLog = "runtime.log";
        public const string VelocityLog = "velocity.log";
        #endregion
    }
}
