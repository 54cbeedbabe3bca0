/*
 * Abstract base for KeyShot-style definitions. It keeps paths, the version, live-link ports and
 * resource settings as plain properties and derives the rest from them. Release and version both
 * come from CurrentVersion, the executable file is BinName, and both the execution and install
 * directories are BinFolder.
 */
using GARDENOR.Shared.DApp.Generic;
using System.Collections.Generic;
using Shared.DApp.Generic;
using GARDENOR.Shared.DB.DTO;

namespace GARDENOR.Shared.DApp.KeyShot
{
    public abstract class GTGenericLuxeonAppDefinition : GARDENOR.Shared.DApp.Generic.GTAbstractDefinition, GARDENOR.Core.DApp.KeyShot.IGTKeyShotDefinition, IGTAutoProjectDefinition
    {

        public string BinFolder { get; set; }

        public string BinName { get; set; }

        public string CurrentVersion { get; set; }

        public string LiveLinkMaxPort { get; set; }

        public string LiveLinkPort { get; set; }

        public string ResourceFolder { get; set; }

        public string Resources { get; set; }

        #region implemented abstract members of GTAbstractAppDefinition

        /// <summary>
        /// Always returns an empty list, so this definition type finds no installations by itself.
        /// </summary>
        public override IEnumerable<IGTAppDefinition> FindAll()
        {
            return new List<IGTAppDefinition>(0);
        }

        /// <summary>
        /// Example: CurrentVersion "10.3.1" splits into 10, 3 and 1, giving 10*1000 + 3*100 =
        /// 10300. Parts after the second are ignored, and a single part or a non-number gives 0.
        /// </summary>
        public override long GetComparableRelease()
        {
            string[] releases = GetRelease().Split(new[] { '.' });
            try
            {
                return (int.Parse(releases[0]) * 1000) + (int.Parse(releases[1]) * 100);
            }
            catch
            {
                return 0;
            }
        }

        public override string GetRelease()
        {
            return CurrentVersion;
        }

        public override long GetComparableVersion()
        {
            try
            {
                return int.Parse(GetVersion());
            }
            catch
            {
                return 0;
            }
        }
        #endregion

        #region implemented abstract members of IGTAppDefinition

        public string GetExecFile()
        {
            return BinName;
        }

        public string GetExecutionDir()
        {
            return BinFolder;
        }

        public string GetInstallDir()
        {
            return BinFolder;
        }

        #endregion
    }
}
