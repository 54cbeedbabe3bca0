using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Shared.DApp.Generic;
using Shared.Util;

namespace GARDENOR.Core.DApp.AutoCad
{
    /// <summary>
    /// Finds one installed AutoCAD LT release from the local-machine registry and adds its
    /// definition only when the executable exists. Unlike full AutoCAD, the LT definitions carry
    /// their release themselves and are built without an app id.
    /// </summary>
    public class GTAutoCadLtStrategy : GTAbstractAutoCadStrategy
    {
        private readonly string _installLoc = "Location";
        private readonly string _loc = @"SOFTWARE\Autodesk\AutoCAD LT";

        public GTAutoCadLtStrategy(string regVersion, string productCode) : base(regVersion, productCode)
        {
        }

        protected override void CreateDefinition(List<IGTAppDefinition> list)
        {
            try
            {
                // For example RegVersion "R30" and ProductCode "7" look for a subkey
                // SOFTWARE\Autodesk\AutoCAD LT\R30\ACADLT-7...
                var mK = GTRegistryReaderUtil.ReadLocalMachine(_loc + @"\" + RegVersion);
                if (mK == null)
                    return; //not installed

                // First throws when no subkey matches; the catch turns that into "not installed".
                var subKey = mK.GetSubKeyNames().First(x => x.StartsWith("ACADLT-" + ProductCode, StringComparison.OrdinalIgnoreCase));

                var sK = mK.OpenSubKey(subKey);
                if (sK == null)
                    return; //not installed

                // A missing value makes ToString throw, which also lands in the catch.
                var loc = sK.GetValue(_installLoc).ToString();

                // A fresh definition of the same runtime type; its constructor sets the release.
                var def = (IGTAutoCadDefinition)Activator.CreateInstance(Definition.GetType());
                def.InstallPath = loc;
                if (File.Exists(def.GetExecFile()))
                    list.Add(def);
            }
            catch
            {
                // not installed
            }
        }

        /// <summary>
        /// The release is a year such as "2024"; a non-numeric string throws FormatException.
        /// </summary>
        public override long ConvertToComparableVersion(string version)
        {
            return long.Parse(version);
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
