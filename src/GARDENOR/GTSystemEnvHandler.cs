/*
 * Builds a cache of system environment settings keyed by interface type and chooses the
 * authentication provider handler. CalcEnvSettings merges the standard settings from
 * GTTblSystemEnv, announces whether support is shown and stores them. It then asks every
 * IGTCreatesSystemEnvs implementation for product settings and links each to the standard ones. It
 * runs on demand or whenever a GTLoadSystemEnvsMsg arrives, through the handler registered in the
 * constructor. GetSysEnv and Put read and write the same dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Database.Model.System;
using Database.Model.Templates.System;
using Shared;
using Shared.AppStatus;
using Shared.DB.Model;
using Shared.Enums.ELROTRA;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Util;
using CommunityToolkit.Mvvm.Messaging;
using GARDENOR.Auth;
using GARDENOR.Messages;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.Util;

namespace GARDENOR
{
    public class GTSystemEnvHandler
    {
        /// <summary>
        /// Each entry is keyed by the first interface of its object's runtime type, so
        /// GetSysEnv&lt;T&gt; finds it only when T is that interface.
        /// </summary>
        private readonly Dictionary<Type, IGTSystemEnvs> _productSystemEnvs = new Dictionary<Type, IGTSystemEnvs>();

        public GTSystemEnvHandler()
        {
            GTMessenger.Register<GTLoadSystemEnvsMsg>(this, LoadEnvSettings);
        }

        public void CalcEnvSettings()
        {
            // Clearing first drops settings from products that no longer produce any; until the
            // method finishes, readers see a partial cache.
            _productSystemEnvs.Clear();
            
            var sysEnvs = new GTTblSystemEnv().AsInterface();
            GTSystemEnvUtil.MergeSystemEnvs(sysEnvs);
            // Support is shown when DisableSupport is No or Inherit.
            GTMessenger.Send(new GTShowSupport(sysEnvs.DisableSupport is GTYesNo.No or GTYesNo.Inherit));
            _productSystemEnvs[sysEnvs.GetType().GetInterfaces()[0]] = sysEnvs;
            var baseType = typeof(IGTCreatesSystemEnvs);
            var derivedTypes = GTClassUtil.GetInstancesForType<IGTCreatesSystemEnvs>(baseType)
                .Where(x => x != null);
            foreach (var derivedType in derivedTypes)
            {
                try
                {
                    var res = derivedType.CreatesSystemEnvs();
                    // Creators returning null add no entry.
                    if (res == null) continue;
                    var handler = res as IGTHasStandardSystemEnvs;
                    // A result that does not implement IGTHasStandardSystemEnvs makes the cast
                    // null and this line throw; the catch logs it and that product gets no entry.
                    handler!.StandardSystemEnvs = sysEnvs;
                    _productSystemEnvs[res.GetType().GetInterfaces()[0]] = res;
                }
                catch (Exception)
                {
                    NLog.LogManager.GetCurrentClassLogger()
                        .Error("Can not create global settings for {0}",
                            derivedType.GetType().Name);
                }
            }

            SetAuthProviderHandler();
        }

        public T GetSysEnv<T>()
        {
            // For a missing key, ele stays null, so a reference type T yields null.
            _productSystemEnvs.TryGetValue(typeof(T), out var ele);
            return (T)ele;
        }

        public void Put(Type key, IGTSystemEnvs value)
        {
            _productSystemEnvs[key] = value;
        }

        private void LoadEnvSettings(object recipient, GTLoadSystemEnvsMsg message)
        {
            CalcEnvSettings();
        }

        private void SetAuthProviderHandler()
        {
            IGTAuthProvider authHandler;
            // A missing environment row gives a null provider, which selects the custom provider.
            var provider = GTDataBase.GetInstance().GetSystemEnv<IGTStandardSystemEnvs>(1)?.AuthProvider;
            
            // Only the exact string "Windows User" selects the LDAP provider.
            if (provider == "Windows User")
            {
                authHandler = new GTLdapAuthProvider();
            }
            else
            {
                authHandler = new GTCustomAuthProvider();
            }
            
            // If a different provider type is already active outside admin mode, the old handler
            // is kept and a restart message is sent; otherwise the new handler is installed.
            if (GTGlobals.AuthProviderHandler != null && GTGlobals.AuthProviderHandler.GetType() != authHandler.GetType() && !GTGlobals.AppStatus.Contains(GTAppStates.Admin))
            {
                GTMessenger.Send(new GTDoRestartMessage(false, false));
            }
            else GTGlobals.AuthProviderHandler = authHandler;
        }
    }
}
