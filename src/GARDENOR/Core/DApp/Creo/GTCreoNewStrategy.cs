/*
 * Turns four-part dotted release strings into one long for ordering. It finds installations by
 * scanning registry subkeys whose names start with the definition's release. As an alternative, it
 * fills a definition's paths and release from an install root. Every member except
 * ConvertToComparableVersion and GetWtTemplate reads the shared Definition object. Psf writing
 * falls back to the base WriteOldPsfKey.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Shared.DApp.Generic;
using Shared.Enums;
using Shared.Extensions;
using Shared.Util;
using Api.Enums.ELROTRA;

namespace GARDENOR.Core.DApp.Creo
{
    internal class GTCreoNewStrategy : GTAbstractCreoStrategy
    {
        public override long ConvertToComparableVersion(string version)
        {
            var sp = version.Split('.');
            // A string without exactly four dot-separated parts maps to 0, which sorts below any
            // version with a nonzero part.
            if (sp.Length != 4) return 0;

            var major = int.Parse(sp[0]) * 100000000 + int.Parse(sp[1]) * 10000000 + int.Parse(sp[2]) * 1000000;

            var lastSplit = sp[3].Split('_');
            major += int.Parse(lastSplit[0]) * 100000;

            // The number after '_' in the last part is added unscaled; without a suffix it
            // contributes nothing.
            return lastSplit.Length == 2 ? major + int.Parse(lastSplit[1]) : major;
        }

        public override long GetComparableVersion()
        {
            return ConvertToComparableVersion(Definition.Release);
        }

        public override string GetWtTemplate()=> "GARDENOR.Resources.db3.vm";

        public override IEnumerable<IGTAppDefinition> ReadRegistry()
        {
            var buff = new List<IGTAppDefinition>();

            foreach (var reg in Loc)
            {
                // A failure for one location is swallowed, so the remaining entries in Loc are
                // still scanned.
                try
                {
                    var soft = reg + Definition.Name;
                    // Only subkeys named with the release as prefix are kept; a null name array
                    // becomes empty, so ApplyRegistryValues still runs.
                    var keynames = soft.ReadLocalMachine().GetSubKeyNames()?.Where(x => !x.IsEmpty() && x.StartsWith(Definition.Release)).ToArray() ??
                                   Array.Empty<string>();

                    ApplyRegistryValues(buff, soft, keynames);
                }
                catch
                {
                }
            }

            return buff;
        }

        public override void SetByPath(string path)
        {
            SetProperty(Definition, "CommonFilesLocation", Path.Combine(path, "Common Files"));
            SetProperty(Definition, "InstallDir", Path.Combine(path, Definition.AppId.GetApplicationTypeAttribute()));
            SetProperty(Definition, "InstallLocation", Path.Combine(path, Definition.AppId.GetApplicationTypeAttribute()));
            SetProperty(Definition, "DisplayName", "PTC " + Definition.AppId.GetStringAttribute());

            // Release comes from the product version of xtop.exe under the root's Common Files, so
            // later comparisons use whatever that file reports.
            SetProperty(Definition, "Release",
                FileVersionInfo.GetVersionInfo(Path.Combine(path, "Common Files", "x86e_win64", "obj", "xtop.exe"))
                    .ProductVersion);
        }
        public override void WritePsfKey(GTCreoApp app, string gardenorPsf)
        {
            WriteOldPsfKey(app, gardenorPsf);
        }
    }
}
