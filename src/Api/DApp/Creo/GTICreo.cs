/*
 * Declares the contracts for Creo support. IGTCreoDefinition adds install, release and executable
 * details to a generic app definition. IGTCreoStrategy gathers the version, language, path,
 * registry and start-command queries for one Creo definition.
 */
using System.Collections.Generic;
using GARDENOR.Core.DApp.Creo;
using Shared.DB.Model;
using Shared.DApp.Generic;

namespace Api.DApp.Creo
{
    public interface IGTCreoDefinition : IGTAppDefinition
    {
        string BorrowBat { get; }
        string CommonFilesLocation { get; }
        string DisplayName { get; set; }
        string InstallDir { get; set; }
        string InstallLocation { get; set; }
        string Release { get; }
        string GetExecFile();
    }

    public interface IGTCreoStrategy
    {
        void ApplyLangValues();
        /// <summary>
        /// Versions are turned into a long so that two releases can be ordered with a plain numeric
        /// comparison rather than a string comparison.
        /// </summary>
        long ConvertToComparableVersion(string version);
        List<Enums.ELROTRA.GTCreoLangId> GetAllLangs();
        string GetCommonsDirRelative();
        long GetComparableVersion();
        string GetCreoStartString(string psf, bool borrow, string commandArgs);
        string GetExecFile();
        string GetExecutionDir();
        string GetInstallDir();
        List<Enums.ELROTRA.GTCreoLangId> GetInstalledLangs();
        string GetPfPlStatus();
        string GetProeRelease();
        string GetPsfFile(string psf);
        string GetRelease();
        string GetTextDir();
        string GetVersion();
        string GetWtTemplate();
        /// <summary>
        /// Yields the generic IGTAppDefinition type rather than IGTCreoDefinition, so callers must
        /// cast to reach the Creo-specific members.
        /// </summary>
        IEnumerable<IGTAppDefinition> ReadRegistry();
        void SetByPath(string path);
        void SetDefinition(GTGenericCreoAppDefinition definition);
        void WritePsfKey(GTCreoApp app, string gardenorPsf);
    }
}
