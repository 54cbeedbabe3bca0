/*
 * Rebuilds the registry of application definitions in response to messenger events. The
 * constructor listens for status changes, and once the Init state arrives it switches to listening
 * for project-load requests. After each build it also listens for database-loaded notifications,
 * which are throttled by the minutes since the last build. Each build announces validation, runs
 * every discovered definition builder into the registry and, unless a build is already running,
 * ends by sending a built message carrying the force flag and callback.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using GARDENOR.ViewModel;
using NLog;
using CommunityToolkit.Mvvm.DependencyInjection;
using GARDENOR.Shared.Messages;
using Shared;
using Shared.Const;
using Shared.DApp.Generic;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Util;
using AppStatus = Shared.AppStatus;

namespace GARDENOR.Core.DApp
{
    public class GTAppDefinitionBuilder : IDisposable
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly SemaphoreSlim _semaphore;
        private bool _isRunning;
        /// <summary>
        /// MinValue makes the elapsed time huge, so the first database-loaded event is not
        /// throttled.
        /// </summary>
        private DateTime _lastValidation = DateTime.MinValue;

        public GTAppDefinitionBuilder()
        {
            _semaphore = new SemaphoreSlim(1);
            GTMessenger.Register<GTAddAppStatus>(this, Init);
        }

        // Implementing IDisposable pattern
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _semaphore?.Dispose();
            }
        }

        private void Create(object recipient, GTLoadProjectsMessage o) => ReadDefinitions(false);

        private void Create(object recipient, GTDatabaseLoaded o)
        {
            // Example: with Throttle 5 and the last build finished 3 minutes ago, 3 < 5, so the
            // event is ignored.
            if ((DateTime.Now - _lastValidation).TotalMinutes < o.Throttle)
                return;
            ReadDefinitions(false, o.Callback);
        }

        private void Init(object recipient, GTAddAppStatus obj)
        {
            if (obj.NewState != AppStatus.GTAppStates.Init)
                return;

            GTMessenger.Register<GTLoadProjectsMessage>(this, Create);
            GTMessenger.Unregister<GTAddAppStatus>(this);
        }

        private void ReadDefinitions(bool force, Action callback = null)
        {
            // The semaphore guards only the check and set of _isRunning; it is released before the
            // scan, so a concurrent caller sees the flag and returns without building.
            _semaphore.Wait(100);
            if (_isRunning)
            {
                _semaphore.Release();
                return;
            }
            
            try
            {
                GTMessenger.Send(new GTAddAppStatus(AppStatus.GTAppStates.Validation));
                _isRunning = true;
                _semaphore.Release();
                    
                // During a unit change nothing is scanned, but the finally block still runs, so
                // the built message is sent and the handlers are registered again.
                if (GTGlobals.AppStatus.Contains(AppStatus.GTAppStates.ChangeUnit))
                {
                    _isRunning = false;
                    return;
                }
                
                // Both handlers are removed while scanning, so those messages are not handled
                // until the finally block registers them again.
                GTMessenger.Unregister<GTLoadProjectsMessage>(this);
                GTMessenger.Unregister<GTDatabaseLoaded>(this);

                GTGlobals.ResetSystemEnvs();
                GTMessenger.Send(new GTLoadSettingsBeforeValidationMessage());

                //# - Proj -
                Logger.Info("Start scanning for applications");
                Ioc.Default.GetService<GTBorrowInfo>()?.Fetch();
                GTAppDefinitionRegistry appDefinitionRegistry = GTAppDefinitionRegistry.GetRegistry();
                foreach (var builder in GTClassUtil.GetInstancesForType<IGTDefinitionBuilder>(typeof(IGTDefinitionBuilder)))
                {
                    try
                    {
                        appDefinitionRegistry.StoreDefinition(
                            builder.Create() ??
                            new List<IGTAppDefinition>());
                    }
                    catch
                    {
                        // A builder that throws still stores an empty list, so one failing builder
                        // does not stop the rest.
                        appDefinitionRegistry.StoreDefinition(new List<IGTAppDefinition>());
                    }
                    
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Error while scanning for projects.");
                // On an unexpected error these messages go out before the finally block's built
                // message.
                GTMessenger.Send(new JalleMexValidationFinished());
                GTMessenger.Send(new GTCloseProgressDialogMessage(GTShowMessageConst.Project));
            }
            finally
            {
                GTMessenger.Send(new GTAppDefinitionBuildedMessage(force, callback));
                GTMessenger.Register<GTLoadProjectsMessage>(this, Create);
                GTMessenger.Register<GTDatabaseLoaded>(this, Create);

                Logger.Info("Finished scanning for applications");
                // The timestamp is taken on completion, so the throttle counts from the end of the
                // last build.
                _lastValidation = DateTime.Now;
                _isRunning = false; 
            }
        }
    }
}
