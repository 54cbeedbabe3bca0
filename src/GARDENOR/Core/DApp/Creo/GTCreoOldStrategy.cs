using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Shared.DApp.Generic;
using Shared.Enums;
using Shared.Extensions;
using Shared.Util;

namespace GARDENOR.Core.DApp.Creo
{
    /// <summary>
    /// Strategy of the older Creo releases (Creo 2, 3 and 4). Their installations are registered
    /// under a key named after the release ("2.0", "3.0", "4.0") with one subkey per installed
    /// datecode (for example "M120"), and a build is told apart by its datecode rather than by a
    /// four-part version. They use the old psf layout.
    /// </summary>
    internal class GTCreoOldStrategy : GTAbstractCreoStrategy
    {
        /// <summary>
        /// A datecode: one letter and three digits, e.g. "M120" or "F000".
        /// </summary>
        private static readonly Regex DatecodePattern = new Regex(@"^([A-Za-z])(\d{3})$");

        /// <summary>
        /// The release weighs most, then the datecode letter and its number: "3.0" M120 orders
        /// after "3.0" M110 and before "4.0" F000. A bare datecode counts as one of this
        /// definition's release; a release string counts as its first build. Anything else gives 0.
        /// </summary>
        public override long ConvertToComparableVersion(string version)
        {
            if (version.IsEmpty())
                return 0;

            try
            {
                var datecode = DatecodePattern.Match(version.Trim());
                if (datecode.Success)
                    return MajorOf(Definition.Release) * 100000L
                           + char.ToUpperInvariant(datecode.Groups[1].Value[0]) * 1000L
                           + int.Parse(datecode.Groups[2].Value);

                return MajorOf(version) * 100000L;
            }
            catch
            {
                return 0;
            }
        }

        public override long GetComparableVersion()
        {
            return ConvertToComparableVersion(Definition.Datecode.IsEmpty() ? Definition.Release : Definition.Datecode);
        }

        /// <summary>
        /// The datecode identifies the build when no shipcode is registered.
        /// </summary>
        public override string GetVersion()
        {
            if (!Definition.Shipcode.IsEmpty())
                return Definition.Shipcode;
            return Definition.Datecode.IsEmpty() ? GetRelease() : Definition.Datecode;
        }

        public override string GetWtTemplate() => "GARDENOR.Resources.db3.vm";

        /// <summary>
        /// Every datecode subkey of the release key is read under each registry root; only
        /// installations that pass Validate are returned.
        /// </summary>
        public override IEnumerable<IGTAppDefinition> ReadRegistry()
        {
            var buff = new List<IGTAppDefinition>();

            foreach (var reg in Loc)
            {
                try
                {
                    var releaseKey = reg + Definition.Name + @"\" + Definition.Release;
                    var keynames = releaseKey.ReadLocalMachine()?.GetSubKeyNames()?.Where(x => !x.IsEmpty()).ToArray() ??
                                   Array.Empty<string>();

                    ApplyRegistryValues(buff, releaseKey, keynames);
                }
                catch
                {
                }
            }

            return buff;
        }

        /// <summary>
        /// Same folder layout as the newer releases; the release stays the one of the definition.
        /// </summary>
        public override void SetByPath(string path)
        {
            SetProperty(Definition, "CommonFilesLocation", Path.Combine(path, "Common Files"));
            SetProperty(Definition, "InstallDir", Path.Combine(path, Definition.AppId.GetApplicationTypeAttribute()));
            SetProperty(Definition, "InstallLocation", Path.Combine(path, Definition.AppId.GetApplicationTypeAttribute()));
            SetProperty(Definition, "DisplayName", "PTC " + Definition.AppId.GetStringAttribute());
        }

        public override void WritePsfKey(GTCreoApp app, string gardenorPsf)
        {
            WriteOldPsfKey(app, gardenorPsf);
        }

        private static int MajorOf(string release)
        {
            return int.Parse(release.Split('.')[0]);
        }
    }
}
