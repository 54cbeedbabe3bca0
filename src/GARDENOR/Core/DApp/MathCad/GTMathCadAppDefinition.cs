/*
 * Describes one installation found by InstallPath. The execution and install directories are that
 * path, and the executable is a fixed file name inside it. Release and version are both the last
 * folder name with a fixed prefix removed. GetComparableRelease turns that release text into a
 * number for ordering, and the constructor fixes the group, name and software type.
 */
using System;
using System.IO;
using GARDENOR.Shared.DApp.Generic;

// ReSharper disable once CheckNamespace
namespace GARDENOR.Core.DApp.MathCad
{
    public class GTMathCadAppDefinition : GTAbstractDefinition, IGTMathCadDefinition
    {
        private const string ExeFile = "MathcadPrime.exe";
        public string InstallPath { get; set; }

        public GTMathCadAppDefinition()
        {
            AutoGroup = new global::Shared.DApp.Generic.JalleMexGroup("MathCad", 200, true, new GTGenericProjectCreator(), global::Shared.DB.DTO.GTGroupType.Project);
            Name = "MathCad";
            SoftwareType = "MathCad";
        }

        public override System.Collections.Generic.IEnumerable<global::Shared.DApp.Generic.IGTAppDefinition> FindAll()
        {
            return new System.Collections.Generic.List<global::Shared.DApp.Generic.IGTAppDefinition>(0);
        }

        public override long GetComparableRelease()
        {
            // GetRelease runs outside the try, so a null InstallPath throws from here;
            // GetComparableVersion is what catches that case.
            var release = GetRelease();

            var releaseParts = release.Split('.');
            try
            {
                return int.Parse(releaseParts[0]) * 1000 + ((int.Parse(releaseParts[1]) * 100L));
            }
            catch
            {
                return 0;
            }
        }

        public override long GetComparableVersion()
        {
            try
            {
                // The extra catch also covers exceptions thrown before the inner try, so this
                // method returns 0 instead of throwing.
                return GetComparableRelease();
            }
            catch
            {
                return 0;
            }
        }

        public string GetExecFile()
        {
            return Path.Combine(InstallPath, ExeFile);
        }

        public string GetExecutionDir()
        {
            return InstallPath;
        }

        public string GetInstallDir()
        {
            return InstallPath;
        }

        public string GetRelease()
        {
            // Trimming backslashes first makes GetFileName return the last folder name, not an
            // empty string, for a path that ends in a separator.
            return Path.GetFileName(InstallPath.Trim('\\')).Replace("Mathcad Prime ", "");
        }

        public string GetVersion()
        {
            return Path.GetFileName(InstallPath.Trim('\\')).Replace("Mathcad Prime ", "");
        }

        public override bool IsHigherThan(string lowest)
        {
            return true;
        }

        public override bool IsLowerThan(string highest)
        {
            return true;
        }
    }
}
