/*
 * Detects an installed AutoCAD product from the local-machine registry and builds an app
 * definition for it. CreateDefinition reads the version key, picks the product subkey and reads
 * its install location and release. It adds a fresh definition only when the executable file
 * exists. Comparable versions add the product id to the release number.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Shared.DApp.Generic;
using Shared.Enums;
using Shared.Util;


namespace GARDENOR.Core.DApp.AutoCad
{
    public class GTAutoCadStrategy : GTAbstractAutoCadStrategy
    {
        private readonly string _installLoc = "Location";
        private readonly string _loc = @"SOFTWARE\Autodesk\AutoCAD";
        private readonly string _release = "UPIRELEASE";

        public GTAutoCadStrategy(string regVersion, string productCode) : base(regVersion, productCode)
        {
        }

        protected override void CreateDefinition(List<IGTAppDefinition> list)
        {
            try
            {
                var regKey = _loc + @"\" + RegVersion;
                var mK = GTRegistryReaderUtil.ReadLocalMachine(regKey);
                if (mK == null)
                    return; //not installed

                // First throws when no subkey matches. The catch below treats that, and a missing
                // value whose ToString fails, as not installed.
                var subKey = mK.GetSubKeyNames().First(x => x.StartsWith("ACAD-" + ProductCode +
                                                                         GTEnumHelperUtil.GetProductId(Definition.AppId) + ":"));

                var sK = mK.OpenSubKey(subKey);

                if (sK == null)
                    return; //not installed
                var loc = sK.GetValue(_installLoc).ToString();
                var release = sK.GetValue(_release).ToString();
                // Builds a new instance of the definition's runtime type, so the strategy's own
                // Definition is left unchanged.
                var def = (IGTAutoCadDefinition)Activator.CreateInstance(Definition.GetType(), Definition.AppId);
                def.InstallPath = loc;
                def.Release = release;
                if (File.Exists(def.GetExecFile()))
                    list.Add(def);
            }
            catch
            {
                // not installed
            }
        }

        public override long ConvertToComparableVersion(string version)
        {
            // Both parts must parse as integers or a FormatException is thrown; for example,
            // version "5" with product id "1" gives 6.
            return Int32.Parse(version) + Int32.Parse(GTEnumHelperUtil.GetProductId(Definition.AppId));
        }

        public override long GetComparableVersion()
        {
            return ConvertToComparableVersion(Definition.Release);
        }

        public override void SetByPath(string path)
        {
            SetProperty(Definition, nameof(Definition.InstallPath), path);
        }
    }
}
