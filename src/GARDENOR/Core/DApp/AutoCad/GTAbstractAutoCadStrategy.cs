/*
 * Builds launch information for one installed product from a definition object that supplies the
 * install directory, executable name, release and app id. SetDefinition must run before the path,
 * release or start-string methods, because each of them reads Definition directly. ReadRegistry
 * gives an empty list to the subclass's CreateDefinition and returns whatever that method adds to
 * it. SetProperty lets subclasses assign a property by name through reflection, including
 * non-public ones.
 */
using App_AutoCad.DApp.AutoCad.Enums;
using Shared.DApp.Generic;
using Shared.Enums;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace GARDENOR.Core.DApp.AutoCad
{
    public abstract class GTAbstractAutoCadStrategy : IGTAutoCadStrategy
    {
        protected GTGenericAutoCadAppDefinition Definition
        {
            get; set;
        }

        public string ProductCode
        {
            get;
        }

        public string RegVersion
        {
            get;
        }
        protected GTAbstractAutoCadStrategy(string regVersion, string productCode)
        {
            RegVersion = regVersion;
            ProductCode = productCode;
        }

        /// <summary>
        /// Builds a quoted "call" of the executable path. For AutoCad, Architecture and Mechanical
        /// it appends " /product " plus the app id's application-type attribute, while AutoCadLt
        /// and any other id get the bare call. For example, install directory D with Exe x.exe
        /// gives call "D\x.exe".
        /// </summary>
        public string GetAutoCadStartString()
        {
            string execDir = GetExecFile();
            string startStr = $@"call ""{execDir}""";
            switch (Definition.AppId)
            {
                case GTAutoCadAppId.AutoCad:

                    return startStr + $" /product {GTEnumHelperUtil.GetApplicationTypeAttribute(Definition.AppId)}";
                case GTAutoCadAppId.Architecture:

                    return startStr + $" /product {GTEnumHelperUtil.GetApplicationTypeAttribute(Definition.AppId)}";
                case GTAutoCadAppId.Mechanical:

                    return startStr + $" /product {GTEnumHelperUtil.GetApplicationTypeAttribute(Definition.AppId)}";
                case GTAutoCadAppId.AutoCadLt:

                    return startStr;
                default:

                    return startStr;
            }
        }

        public string GetExecFile()
        {
            return Path.Combine(GetExecutionDir(), Definition.Exe);
        }

        public string GetExecutionDir()
        {
            return Definition.InstallPath;
        }

        public string GetRelease()
        {
            return Definition.Release;
        }

        public IEnumerable<IGTAppDefinition> ReadRegistry()
        {
            List<IGTAppDefinition> list = new List<IGTAppDefinition>();
            CreateDefinition(list);
            return list;
        }

        public void SetDefinition(GTGenericAutoCadAppDefinition d)
        {
            Definition = d;
        }

        public abstract long ConvertToComparableVersion(string version);

        protected abstract void CreateDefinition(List<IGTAppDefinition> list);

        public abstract long GetComparableVersion();

        public abstract void SetByPath(string path);

        /// <summary>
        /// Looks up public and non-public instance properties with the given name and does nothing
        /// if none exists. The value is a string, so a property of another type makes SetValue
        /// throw.
        /// </summary>
        protected static void SetProperty(IGTAutoCadDefinition obj, string propName, string value)
        {
            var p = obj.GetType().GetProperty(propName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
            if (p != null)
            {
                p.SetValue(obj, value);
            }
        }
    }
}
