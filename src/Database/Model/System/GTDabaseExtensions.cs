/*
 * Extension helpers. The AsInterface overloads present table entities and view models as their
 * matching settings or project interfaces, and two small helpers give a timeout default and expand
 * environment variables in setting strings.
 */
using System;
using System.CodeDom;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Infrastructure.DependencyResolution;
using System.Data.SQLite;
using System.Data.SQLite.EF6;
using Database.Model.Templates.System;
using Shared.DB.Model;
using Shared.Extensions;

namespace Database.Model.System
{
    public static class GTDabaseExtensions
    {
        /// <summary>
        /// Each AsInterface is an implicit upcast that returns the same object, useful for choosing
        /// an interface-typed overload or extension.
        /// </summary>
        public static IGTStandardSystemEnvs AsInterface(this GTTblSystemEnv a) => a;
        public static IGTCreoSystemEnvs AsInterface(this GTTblCreoSystemEnv a) => a;
        public static IGTCedSystemEnvs AsInterface(this GTTblCedSystemEnv a) => a;
        public static IGTInvSystemEnvs AsInterface(this GTTblInvSystemEnv a) => a;
        public static IGTSwxSystemEnvs AsInterface(this GTTblSwxSystemEnv a) => a;
        public static IGTFreestyleSystemEnvs AsInterface(this GTTblFreeStyleSystemEnvs a) => a;
        public static IGTAcadSystemEnvs AsInterface(this GTTblAcadSystemEnv a) => a;

        public static IGTAcadProject AsInterface(this GTTblAutoCadProject a) => a;
        public static IGTAcadProject AsInterface(this GARDENOR.ViewModel.GTAutoCadProjectViewModel a) => a;

        public static IGTInvProject AsInterface(this GTTblInventorProject a) => a;
        public static IGTInvProject AsInterface(this GARDENOR.ViewModel.GTInventorProjectViewModel a) => a;

        public static IGTSwxProject AsInterface(this GTTblSolidWorksProject a) => a;
        public static IGTSwxProject AsInterface(this GARDENOR.ViewModel.GTSolidWorksProjectViewModel a) => a;

        public static IGTInvSystemEnvs AsInterface(this GARDENOR.ViewModel.GTInventorViewModel a) => a;
        public static IGTSwxSystemEnvs AsInterface(this GARDENOR.ViewModel.GTSolidWorksViewModel a) => a;

        public static IGTCedSystemEnvs AsInterface(this GARDENOR.Shared.DApp.CoCreate.UI.GTCedViewModel a) => a;
        public static IGTCreoSystemEnvs AsInterface(this GARDENOR.ViewModel.GTCreoViewModel a) => a;

        /// <summary>
        /// A missing value means 60000 ms, and any given value, even 0 or negative, is returned
        /// unchanged: 5000 gives 5000, null gives 60000.
        /// </summary>
        public static int AsMilliseconds(this int? a) => a ?? 60000;

        public static string ResolveSetting(this string a)
        {
            // Values that IsEmpty reports as empty come back unchanged without reaching
            // ExpandEnvironmentVariables. "%TEMP%\cfg" becomes the temp path plus "\cfg", and
            // unknown variable names stay as written.
            return a.IsEmpty() ? a : Environment.ExpandEnvironmentVariables(a);
        }
    }
}
