/*
 * Builds the project list when app definitions are announced during the Init state, and starts
 * projects by name on request. Worker sessions build synchronously, while others build on the
 * thread pool behind a progress dialog. A build resets shared state, handles licence managers, and
 * checks out the advanced extension licence into HasAdvExtLic. It then reads LDAP groups, runs
 * every project builder in parallel, and registers the results in the registry. The registry's
 * completion callback closes the dialog and may auto-start one project. After each build the
 * advanced licence is checked in unless the process still holds it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoProjectApp.DApp;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Messaging;
using GARDENOR.Messages;
using GARDENOR.Shared;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.Ldap;
using GARDENOR.Shared.Logging;
using GARDENOR.Shared.Messages;
using GARDENOR.ViewModel;
using NLog;
using Shared;
using Shared.AppStatus;
using Shared.Const;
using Shared.DApp;
using Shared.DApp.Generic;
using Shared.DB.Enums;
using Shared.Extensions;
using Shared.i18n;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Starter.License;
using Shared.Util;

namespace GARDENOR.Core.DApp
{
    public class JalleMexBuilder
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly GTGroupingViewModel _groupingViewModel;
        private readonly List<IGTGenericProjectBuilder> _prjBuilder;
        private List<IGTDAppLicManager> _licManagers;
        /// <summary>
        /// Keeps the auto-start to one per builder instance, even though BuildProjects can run
        /// again later.
        /// </summary>
        private bool _wasAutoStarted;
        /// <summary>
        /// The checkout in BuildProjects and the check-in in ReleaseSubscriptionLicense use this
        /// same shared context.
        /// </summary>
        private static readonly IGTLicenseContext LicContext = new GTStarterAppLicenseContext();

        public JalleMexBuilder()
        {
            GTMessenger.Register<GTAppDefinitionBuildedMessage>(this, Init);
            GTMessenger.Register<GTStartProjectMessage>(this, StartFromExternal);

            // Project builders are gathered once here and reused for every rebuild.
            _prjBuilder = GTClassUtil.GetInstancesForProjectBuilder<IGTGenericProjectBuilder>();

            Ioc.Default.GetService<JalleMexRegistry>();
            _groupingViewModel = Ioc.Default.GetService<GTGroupingViewModel>();

            // Admin and Worker sessions get no licence managers.
            if (!GTGlobals.AppStatus.Contains(GTAppStates.Admin) && !GTGlobals.AppStatus.Contains(GTAppStates.Worker))
                _licManagers = GTClassUtil.GetInstancesForType<IGTDAppLicManager>(typeof(IGTDAppLicManager));
        }

        private void BuildProjects(GTAppDefinitionBuildedMessage obj)
        {
            Logger.Info("Start building projects");
            // Grouping, Gardenor statuses and the licence cache are cleared so that a rebuild
            // starts from nothing.
            _groupingViewModel.Reset();
            GTGlobals.ResetGardenorStati();
            GTGlobals.LicenseManager.ClearLicCahche();

            ConnectStoolsLwTask();

            // Managers are created once for normal users and kept, since they hold the licence
            // servers' message handlers; a Worker session drops them to null.
            if (!GTGlobals.AppStatus.Contains(GTAppStates.Admin) && !GTGlobals.AppStatus.Contains(GTAppStates.Worker) && _licManagers == null)
                _licManagers = GTClassUtil.GetInstancesForType<IGTDAppLicManager>(typeof(IGTDAppLicManager));
            else if (GTGlobals.AppStatus.Contains(GTAppStates.Worker))
                _licManagers = null;

            // Admin, Worker and Education sessions count as licensed without a checkout, and
            // because of short-circuiting CheckOutLicense runs only when none of the three
            // applies.
            GTGlobals.HasAdvExtLic = GTGlobals.AppStatus.Contains(GTAppStates.Admin) ||
                                     GTGlobals.AppStatus.Contains(GTAppStates.Worker) ||
                                     GTGlobals.AppStatus.Contains(GTAppStates.Education) ||
                                     GTGlobals.LicenseManager.CheckOutLicense(LicContext);

            // The log lines and the status message appear only for normal sessions whose status
            // requires the advanced extension.
            if (GTGlobals.GardeNorStati.Contains(GTGardenorStatus.AdvancedExt) &&
                !GTGlobals.AppStatus.Contains(GTAppStates.Admin) &&
                !GTGlobals.AppStatus.Contains(GTAppStates.Worker))
            {
                Logger.Info("gardenor_adv_ext is needed");
                Logger.Info(GTGlobals.HasAdvExtLic ? "Success: Checkout gardenor_adv_ext" : "Failed: Checkout gardenor_adv_ext");

                GTMessenger.Send(new GTSubscriptionStatusChangedMessage());
            }

            try
            {
                // LDAP groups are read only when sync is enabled and the database defines LDAP
                // queries; a failure is logged and the build continues.
                if (!GTGlobals.AppStatus.Contains(GTAppStates.SyncDisabled) &&
                    GTDataBase.GetInstance().HasLdapQueries()) GTLdapRequester.GetGroupsForCurrentUser();
            }
            catch (Exception e)
            {
                Logger.Warn("Problem with LDAP occured. LDAP can not be used.");
                Logger.Debug(e);
            }

            // A concurrent queue is needed because builders add to it in parallel, and a builder
            // that throws contributes no projects.
            var projects = new ConcurrentQueue<IGTGenericProject>();
            // Ids are reset before any builder runs, so each rebuild numbers its projects again.
            GTAutoProjectIds.GetInstance().Reset();
            Parallel.ForEach(_prjBuilder, prjBuilder =>
            {
                try
                {
                    projects.AddRange(prjBuilder.Create(obj.Force));
                }
                catch (Exception e)
                {
                    Logger.Debug(e);
                }
            });

            // The dialog close, the validation status removal and the auto-start run only inside
            // this completion callback.
            Ioc.Default.GetService<JalleMexRegistry>()?.AddAllProjects(projects.ToList(), () =>
            {
                Logger.Debug("Send Close Project Dialog");
                GTMessenger.Send(new JalleMexValidationFinished());
                GTMessenger.Send(new GTCloseProgressDialogMessage(GTShowMessageConst.Project, null));
                GTMessenger.Send(new GTRemoveAppStatus(GTAppStates.Validation, null));
                JalleMexLogger.GetInstance().LogAllProjects();

                Logger.Info("Finished building projects. Found {0}", projects.Count);

                if (GTGlobals.AppStatus.Contains(GTAppStates.AdminReadOnly)) GTMessenger.Send(new GTShowReadOnly());

                CheckAutoStartPrj();
            });
        }

        private void CheckAutoStartPrj()
        {
            // IsProjectGivenInCmdArgs is true when neither "p" nor "gardenor:p" is present, so a
            // plain start with no project argument skips the auto-start. If only "p" is given,
            // execution continues and the lookup below throws, which the empty catch swallows.
            if (_wasAutoStarted || GTAbstractGlobals.CmdArgs.ContainsKey("gardenor:noProjectAutostart") ||
                IsProjectGivenInCmdArgs() || Ioc.Default.GetService<JalleMexRegistry>()?.Count == 0) return;

            _wasAutoStarted = true;
            try
            {
                // Indexing a missing "gardenor:p" key throws; the empty catch turns that into no auto
                // start.
                GTMessenger.Send(new GTStartProjectMessage(GTAbstractGlobals.CmdArgs["gardenor:p"]));
            }
            catch
            {
            }

            if (GTGlobals.AppStatus.Contains(GTAppStates.Worker))
            {
                // A Worker session waits 60 seconds after the start attempt and then shuts the
                // application down, blocking the callback's thread in the meantime.
                Thread.Sleep(60000);
                GTMessenger.Send(new GTShutdownMessage());
            }
        }

        private static void ConnectStoolsLwTask()
        {
            if (GTGlobals.AppStatus.Contains(GTAppStates.Admin)) return;

            GTConnectStoolsLw.ConnectStoolsLw();
            GTConnectStoolsLw.ConnectUserLw();
        }

        private void DoValidateProjects(GTAppDefinitionBuildedMessage obj)
        {
            // The callback in finally runs even when the build fails, and the licence release
            // comes after it in both branches.
            if (GTGlobals.AppStatus.Contains(GTAppStates.Worker))
            {
                try
                {
                    BuildProjects(obj);
                }
                catch (Exception e)
                {
                    Logger.Debug(e);
                }
                finally
                {
                    obj.InvokeCallback();
                }

                ReleaseSubscriptionLicense();
                return;
            }

            GTMessenger.Send(new GTOpenProgressDialogMessage(GTShowMessageConst.Project,
                GTLangUtil.GetTranslation("Loading_projects"),
                () => Task.Run(() =>
                {
                    try
                    {
                        BuildProjects(obj);
                    }
                    catch (Exception e)
                    {
                        Logger.Debug(e);
                    }
                    finally
                    {
                        obj.InvokeCallback();
                    }

                    ReleaseSubscriptionLicense();
                })
            ));
        }

        private void Init(object recipient, GTAppDefinitionBuildedMessage obj)
        {
            // Definitions announced outside the Init state are ignored.
            if (!GTGlobals.AppStatus.Contains(GTAppStates.Init)) return;

            DoValidateProjects(obj);
        }

        /// <summary>
        /// Returns true when neither "p" nor "gardenor:p" is present on the command line.
        /// </summary>
        private static bool IsProjectGivenInCmdArgs()
        {
            return !GTAbstractGlobals.CmdArgs.ContainsKey("p") && !GTAbstractGlobals.CmdArgs.ContainsKey("gardenor:p");
        }

        private static void ReleaseSubscriptionLicense()
        {
            try
            {
                // When the process still holds the licence, it is kept. Otherwise it is checked in
                // only if HasAdvExtLic was set, and any error is logged at debug level.
                if (GTGlobals.LicenseManager.CheckProcessHoldsLicense(LicContext)) return;

                if (!GTGlobals.HasAdvExtLic) return;

                Logger.Info("Check in gardenor_adv_ext");
                GTGlobals.LicenseManager.CheckInLicense(LicContext, GTGlobals.LicenseManager.LicServer);
            }
            catch (Exception e)
            {
                Logger.Debug(e);
            }
        }

        private static void StartFromExternal(object recipient, GTStartProjectMessage obj)
        {
            try
            {
                var registry = Ioc.Default.GetService<JalleMexRegistry>();
                Logger.Info("Searching prj {0}", obj.ProjectName);
                // First throws when no name matches, ignoring case, and the catch then drops the
                // request. A missing registry gives null, and Start then does nothing.
                IGTGenericProject prj = registry?.First(x =>
                {
                    Logger.Info("Curr prj {0} - Search for {1}", x.PrjName, obj.ProjectName);
                    return string.Equals(x.PrjName, obj.ProjectName, StringComparison.OrdinalIgnoreCase);
                });

                // Command arguments from the message replace the project's own arguments only when
                // supplied.
                if (prj != null && obj.CmdArgs != null)
                    prj.PrjCmdArgs = obj.CmdArgs;

                Start(prj);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Every start of a project, from outside or from the start page, runs in the starter's
        /// licence context, which a Creo project checks out first.
        /// </summary>
        internal static void Start(IGTGenericProject prj)
        {
            var ctx = new GTStarterAppLicenseContext();
            if (prj is Creo.GTCreoProject)
                GTGlobals.LicenseManager.CheckOutLicense(ctx);

            prj?.Start(ctx);
        }
    }
}
