using System.Collections.Generic;
using Api.Enums.ELROTRA;
using Database.Model.Templates.System;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.ViewModel;
using PostSharp.Patterns.Model;
using Shared.DApp.Generic;

namespace GARDENOR.ViewModel
{
    /// <summary>
    /// Is the ViewModel of the Creo project
    /// </summary>
    [NotifyPropertyChanged]
    public partial class
        GTCreoProjectViewModel : GTAbstractProjectViewModel<GTCreoProjectToolTipViewModel>
        , IGTIsSortable
    {
        /// <summary>
        ///     The minimal version that is required  to run this project
        /// </summary>
        public string MinVersion { get; set; }

        /// <summary>
        ///     The maximal version that is required  to run this project
        /// </summary>
        public string MaxVersion { get; set; }

        public string ProeUserDir { get; set; }

        /// <summary>
        /// A value of null or empty is kept as given; nothing here checks the path.
        /// </summary>
        public string PtcWfRoot { get; set; }

        public string PtcWfCache { get; set; }

        /// <summary>
        ///     The name of the project.
        /// </summary>
        public string ProjectName { get; set; }

        /// <summary>
        /// No initializer, so the list is null until assigned; callers must check before
        /// enumerating or adding.
        /// </summary>
        public List<string> CreoVersions { get; set; }

        /// <summary>
        ///     Holds the start command for external program
        /// </summary>
        public string ExternStartCmd { get; set; }

        /// <summary>
        ///     Holds the arguments for the start command
        /// </summary>
        public string ExternStartCmdArgs { get; set; }

        /// <summary>
        ///     The data directory
        /// </summary>
        public string DataDir { get; set; }

        #region View Only

        /// <summary>
        /// A replaced instance is reported to the view, but changes made inside the same instance
        /// are not reported through this property.
        /// </summary>
        public GTCreoLicServerDto LicServer { get; set; }

        public IGTCreoSystemEnvs GlobalValues { get; set; }

        public GTCreoLicServerDto GlobalLicServer { get; set; }

        #endregion View Only

        #region private fields

        /// <summary>
        /// Nullable, so a missing port stays distinguishable from port zero; readers must handle
        /// null.
        /// </summary>
        protected int? backupPort;

        protected List<string> creoOptions;

        protected string creoAgentHomeValue;

        /// <summary>
        /// Null here is a separate state from a limit of zero sessions.
        /// </summary>
        protected int? creoMaxSessions;

        protected string creoConfigPath;

        /// <summary>
        ///     Remembers the App ID of the Target when the project is loaded
        /// </summary>
        protected GTCreoAppId appTypeValue;

        protected string applDirValue;

        protected string creoWorkingDir;

        /// <summary>
        /// Without an assignment this stays zero.
        /// </summary>
        protected long fileSizeLimit;

        /// <summary>
        /// Starts at zero, the same value the field would get by default, so leaving the
        /// initializer out changes nothing.
        /// </summary>
        protected int connectionTimeout = 0;
        protected GTCreoLicServerDto backupLicenseServer;
        protected GTCreoLangId langId;
        #endregion private fields
    }
}
