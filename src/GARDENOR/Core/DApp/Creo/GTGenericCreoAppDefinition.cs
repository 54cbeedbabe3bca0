/*
 * Describes one installed Creo release and forwards most queries to the IGTCreoStrategy passed to
 * its constructor. That strategy receives this definition through SetDefinition at the start of
 * construction. The constructor then derives the name, software type, executable and auto-group
 * from attributes of the app id, and picks the license key by id. Only Parametric has an
 * auto-group position, so any other id makes construction throw.
 */
using System;
using System.Collections.Generic;
using Api.DApp.Creo;
using Api.Enums.ELROTRA;
using GARDENOR.Shared.DApp.Creo;
using GARDENOR.Shared.DApp.Generic;
using Shared.AppStatus;
using Shared.DApp.Generic;
using Shared.Enums;
using Shared.Extensions;

namespace GARDENOR.Core.DApp.Creo
{
    public abstract class GTGenericCreoAppDefinition : GTAbstractDefinition, IGTCreoDefinition
    {
        public GTCreoAppId AppId { get; }

        public string CommonFilesLocation { get; set; }

        protected int ComparableVersion { get; }

        public string Datecode { get; set; }

        public string DisplayName { get; set; }

        public string Exe { get; }

        public string InstallDir { get; set; }

        public string InstallLocation { get; set; }

        public string InstallSource { get; set; }

        public string InstallTime { get; set; }

        public string LicenseKey { get; }

        public abstract string LicVersion
        {
	        get; 
        }

        public string QualityAgentOptIn { get; set; }

        public string RegUse1To250 { get; set; }

        public string Shipcode { get; set; }

        public IGTCreoStrategy Strategy { get; }

        public abstract string BorrowBat { get; }

        protected GTGenericCreoAppDefinition(IGTCreoStrategy strategy, GTCreoAppId appId, string releaseString, int comparableVersion)
            : base(GTAppStates.CreoSyncRunning)
        {
            Strategy = strategy;
	        // SetDefinition runs before AppId, Release and the other fields are assigned, so they
	        // are still unset during that call.
	        strategy.SetDefinition(this);
            AppId = appId;

            // DefineAutoGroupPos throws ArgumentOutOfRangeException for any id other than
            // Parametric.
            AutoGroup = new JalleMexGroup(GTEnumHelperUtil.GetStringAttribute(appId), DefineAutoGroupPos(appId), true, new GTCreoProjectCreator());

            Name = GTEnumHelperUtil.GetStringAttribute(appId);

            SoftwareType = GTEnumHelperUtil.GetApplicationTypeAttribute(appId);
            Exe = GTEnumHelperUtil.GetExecAttribute(appId);

            Release = releaseString;
            ComparableVersion = comparableVersion;

            // GetLicenseKey reads AppId, so it must stay after AppId is assigned.
            LicenseKey = GetLicenseKey();
        }

        public override IEnumerable<IGTAppDefinition> FindAll()
        {
            return Strategy.ReadRegistry();
        }

        /// <summary>
        /// Release and version comparisons both return the strategy's comparable version.
        /// </summary>
        public override long GetComparableRelease()
        {
            return Strategy.GetComparableVersion();
        }

        public override long GetComparableVersion()
        {
            return Strategy.GetComparableVersion();
        }

        public string GetExecFile()
        {
	        return Strategy.GetExecFile();
        }

        public string GetRelease()
        {
            return Strategy.GetRelease();
        }

        public string GetVersion()
        {
            return Strategy.GetVersion();
        }

        public List<GTCreoLangId> GetAllLang()
        {
            return Strategy.GetAllLangs();
        }

        public string GetCommonsDirRelative()
        {
            return Strategy.GetCommonsDirRelative();
        }

        public string GetCreoStartString(string psf, bool borrow, string commandArgs)
        {
            return Strategy.GetCreoStartString(psf, borrow, commandArgs);
        }

        public string GetExecutionDir()
        {
            return Strategy.GetExecutionDir();
        }

        public string GetInstallDir()
        {
            return Strategy.GetInstallDir();
        }

        public List<GTCreoLangId> GetInstalledLang()
        {
            return Strategy.GetInstalledLangs();
        }

        public string GetProeRelease()
        {
            return Strategy.GetProeRelease();
        }

        public string GetProgramDataPluginFolder()
        {
	        // Uses the part of Release before the first dot: "9.0" gives
	        // CommonApplicationData\PTC\Creo9\Plugins.
	        return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "PTC", "Creo" + Release.Split('.')[0], "Plugins");
        }

        public string GetPsfFile(string psf)
        {
	        return Strategy.GetPsfFile(psf);
        }

        public string GetTextDir()
        {
            return Strategy.GetTextDir();
        }

        public string GetWtTemplate()
        {
            return Strategy.GetWtTemplate();
        }

        public void InitByPath(string path)
        {
            Strategy.SetByPath(path);
        }

        public string LicResFile()
        {
            try
            {
                // Any exception from building the path, such as a null CommonFilesLocation, yields
                // an empty string.
                return System.IO.Path.Combine(this.CommonFilesLocation, "text", "licensing", "license.res");
            }
            catch
            {
                return string.Empty;
            }
        }

        public string VersionForValidation()
        {
            try
            {
                // With an empty Shipcode and Release "8.0", this yields "creo8_0"; otherwise it
                // yields the ProE release, an underscore and the ship code. Any exception yields
                // an empty string.
                return this.Shipcode.IsEmpty() ? "creo" + this.Release.Replace('.', '_') : this.GetProeRelease() + "_" + this.Shipcode;
            }
            catch
            {
                return string.Empty;
            }
        }

		public void WritePsfKey(GTCreoApp app, string gardenorPsf)
        {
			Strategy.WritePsfKey(app, gardenorPsf);
        }

		#region Helpers for Ctor

		private static int DefineAutoGroupPos(GTCreoAppId appId)
		{
			switch (appId)
			{
				case GTCreoAppId.Parametric:
					return GTEnumHelperUtil.GetDefaultSortPos(JalleMexGrouping.Parametric);
				default:
					throw new ArgumentOutOfRangeException(nameof(appId), appId, null);
			}
		}

		/// <summary>
		/// Ids without a known key get "N/A" instead of an exception.
		/// </summary>
		private string GetLicenseKey()
		{
			switch (this.AppId)
			{
				case GTCreoAppId.Parametric:
					return "CREOPMA_FEATURE_NAME";
				default:
					return "N/A";
			}
		}

		#endregion Helpers for Ctor
	}
}
