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
    public partial class
        GTCreoProjectViewModel : GTAbstractProjectViewModel<GTCreoProjectToolTipViewModel>
        , IGTIsSortable
    {










        #region View Only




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
