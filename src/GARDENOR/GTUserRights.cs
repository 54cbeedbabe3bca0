/*
 * Collects the current user's permission flags from role rights in the database and keeps them
 * current through messages. The constructor registers for database-loaded and app-status-changed
 * messages, then reads the rights once. A read clears every flag and then ORs in rights granted to
 * everybody, to the user name, to this machine and to the auth provider's group. Any single source
 * can therefore grant a right, but none can revoke it. In the Hotline app state every flag is set
 * instead of reading the database, and the Local state adds project configurator access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Mvvm.Messaging;
using GARDENOR.Shared.DB;
using NLog;
using Shared.AppStatus;
using Shared.DB.Model;
using Shared.Messages;
using Shared.Messages.Impl;

namespace GARDENOR
{
    public class GTUserRights
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public bool CanBorrowLicenses { get; private set; }

        public bool CanCreateProjectReport { get; private set; }

        public bool CanDisableConfigs { get; private set; }

        public bool CanDisableUserConfigs { get; private set; }

        public bool CanEnterProjectConfigurator { get; private set; }

        public bool CanOpenConfigs { get; private set; }

        public bool CanPauseSync { get; private set; }

        public bool CanSavePrivateConfig { get; private set; }

        public bool CanSeeAnalyze { get; private set; }

        public bool CanSeeAutoProject { get; private set; }

        public bool CanSeeConfigs { get; private set; }

        public bool CanSeeLicenses { get; private set; }

        public bool CanSeeProjectInformation { get; private set; }

        public bool CanSeeUserCustomUi { get; private set; }

        public bool CanWorkOnServer { get; private set; }

        public bool IsGtfcAdmin { get; private set; }

        public GTUserRights()
        {
            // Each database load triggers a full reread with logging, through the parameterless
            // overload below.
            GTMessenger.Register<GTDatabaseLoaded>(this, ReadRights);
            GTMessenger.Register<GTAppStatusChangedMessage>(this, AfterAppStatusChanged);
            ReadRights();
        }

        /// <summary>
        /// The loud flag only controls whether the resulting rights are written to the log.
        /// </summary>
        public void ReadRights(bool loud)
        {
            // Hotline skips the database entirely; AfterAppStatusChanged then sets every flag to
            // true, so no clearing is needed first.
            if (GTGlobals.AppStatus.Contains(GTAppStates.Hotline))
            {
                AfterAppStatusChanged(null, null);
                return;
            }
            // Clearing is needed because rights are only ever ORed in. Without it, a right removed
            // in the database would stay granted from the previous read.
            ClearUserRights();
            global::System.Collections.Generic.List<GTRoleRightDto> list = new global::System.Collections.Generic.List<GTRoleRightDto>(GTDataBase.GetInstance().GetEverybodyRights());
            list.AddRange(GTDataBase.GetInstance().GetUserRights(global::Shared.Util.GTAppUtil.GetUserName()));
            list.AddRange(GTDataBase.GetInstance().GetUserRightsForComputer(global::System.Environment.MachineName));
            list.AddRange(GTGlobals.AuthProviderHandler.GetUserRightsForAuthGroup());
            // With no project-config rights defined at all, everyone may enter the configurator;
            // once any exist, access depends on a right with id 0. A count of 0 gives true before
            // the loop, while a count of 3 with no id-0 row for this user leaves it false.
            CanEnterProjectConfigurator = GTDataBase.GetInstance().CountProjectConfigRights() == 0;
            foreach (GTRoleRightDto item in list)
            {
                // Suppose everybody has id 1 as false and the user's own row has it true:
                // CanPauseSync ends true regardless of row order. Ids outside 0 to 15 match no
                // case and are ignored, and duplicate rows change nothing.
                switch (item.RightId)
                {
                    case 0:
                        CanEnterProjectConfigurator |= item.TxtValue;
                        break;
                    case 1:
                        CanPauseSync |= item.TxtValue;
                        break;
                    case 2:
                        IsGtfcAdmin |= item.TxtValue;
                        break;
                    case 3:
                        CanWorkOnServer |= item.TxtValue;
                        break;
                    case 4:
                        CanBorrowLicenses |= item.TxtValue;
                        break;
                    case 5:
                        CanSeeConfigs |= item.TxtValue;
                        break;
                    case 6:
                        CanDisableConfigs |= item.TxtValue;
                        break;
                    case 7:
                        CanDisableUserConfigs |= item.TxtValue;
                        break;
                    case 8:
                        CanSeeLicenses |= item.TxtValue;
                        break;
                    case 9:
                        CanSeeAutoProject |= item.TxtValue;
                        break;
                    case 10:
                        CanSeeAnalyze |= item.TxtValue;
                        break;
                    case 11:
                        CanSeeUserCustomUi |= item.TxtValue;
                        break;
                    case 12:
                        CanCreateProjectReport |= item.TxtValue;
                        break;
                    case 13:
                        CanSeeProjectInformation |= item.TxtValue;
                        break;
                    case 14:
                        CanOpenConfigs |= item.TxtValue;
                        break;
                    case 15:
                        CanSavePrivateConfig |= item.TxtValue;
                        break;
                }
            }
            if (loud)
            {
                LogUserRights();
            }
        }

        private void AfterAppStatusChanged(object recipient, GTAppStatusChangedMessage msg)
        {
            // In any other state the flags stay as the last database read set them.
            if (!GTGlobals.AppStatus.Contains(GTAppStates.Local) && !GTGlobals.AppStatus.Contains(GTAppStates.Hotline))
            {
                return;
            }
            // Local grants only configurator access on top of the flags read from the database,
            // while Hotline grants every flag.
            CanEnterProjectConfigurator = true;
            if (GTGlobals.AppStatus.Contains(GTAppStates.Hotline))
            {
                CanSeeProjectInformation = true;
                CanPauseSync = true;
                IsGtfcAdmin = true;
                CanWorkOnServer =true;
                CanBorrowLicenses =true;
                CanSeeConfigs =true;
                CanDisableConfigs =true;
                CanDisableUserConfigs =true;
                CanSeeLicenses =true;
                CanSeeAutoProject =true;
                CanSeeAnalyze =true;
                CanSeeUserCustomUi =true;
                CanCreateProjectReport =true;
                CanOpenConfigs =true;
                CanSavePrivateConfig=true;
            }
        }

        private void ClearUserRights()
        {
                CanEnterProjectConfigurator = false;
                CanPauseSync = false;
                IsGtfcAdmin = false;
                CanWorkOnServer = false;
                CanBorrowLicenses = false;
                CanSeeConfigs = false;
                CanDisableConfigs = false;
                CanDisableUserConfigs = false;
                CanSeeLicenses = false;
                CanSeeAutoProject = false;
                CanSeeAnalyze = false;
                CanSeeUserCustomUi = false;
                CanCreateProjectReport = false;
                CanSeeProjectInformation = false;
                CanOpenConfigs = false;
                CanSavePrivateConfig = false;
            }

        private static void LogRight(bool right, string txt)
        {
            // Only granted rights are listed. A granted pause right, for example, logs as five
            // spaces, a dash and "Can pause synchronization".
            if (right)
            {
                Logger.Info("{0}{1}{2}", new string(' ', 5), '-', txt);
            }
        }

        private void LogUserRights()
        {
            Logger.Info("{0}", "User has rights: ");
            LogRight(CanEnterProjectConfigurator, "Can enter project configurator");
            LogRight(CanPauseSync, "Can pause synchronization");
            LogRight(IsGtfcAdmin, "Is GTFC Admin");
            LogRight(CanWorkOnServer, "Can work on server");
            LogRight(CanBorrowLicenses, "Can borrow licenses");
            LogRight(CanDisableConfigs, "Can disable configs");
            LogRight(CanSeeLicenses, "Can see licenses");
            LogRight(CanSeeAutoProject, "Can see auto projects");
            LogRight(CanSeeAnalyze, "Can analyze projects");
            LogRight(CanSeeUserCustomUi, "Can see user customization ui tab");
            LogRight(CanCreateProjectReport, "Can create project report");
            LogRight(CanSeeProjectInformation, "Can see project information");
            LogRight(CanOpenConfigs, "Can open config from Starter App");
            LogRight(CanSavePrivateConfig, "Can save private config.pro to server");

        }

        /// <summary>
        /// The signature matches the message handler, and the defaults let the constructor call it
        /// without arguments; it always reads with logging.
        /// </summary>
        private void ReadRights(object recipient = null, GTDatabaseLoaded obj = null)
        {
            ReadRights(loud: true);
        }
    }
}
