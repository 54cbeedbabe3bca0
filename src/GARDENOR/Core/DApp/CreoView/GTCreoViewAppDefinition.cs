/*
 * Describes a Creo View install located by InstallPath. The executable is
 * InstallPath\bin\pview.exe. Release and version are both that file's ProductVersion, which is
 * reduced to a number for ordering. FindAll yields an empty list, and both bound checks return
 * true.
 */
using System;
using System.Diagnostics;
using System.IO;
using Shared.DApp.Generic;
using Shared.DB.DTO;
using Shared.Util;
using GARDENOR.Shared.DApp.Generic;
using Shared.Extensions;
using System.Collections.Generic;

namespace GARDENOR.Core.DApp.CreoView
{
    public class GTCreoViewAppDefinition : GTAbstractDefinition, IGTCreoViewDefinition, IGTAutoProjectDefinition, IGTAppDefinition
    {
        private const string ExeFile = @"pview.exe";

        public string InstallPath { get; set; }

        public GTCreoViewAppDefinition()
        {
            
            AutoGroup = new JalleMexGroup("Creo View", 600, true, new GTGenericProjectCreator(), GTGroupType.Project);
            this.Name = "Creo View";
            this.SoftwareType = "Creo View";
        }

        public override IEnumerable<IGTAppDefinition> FindAll()
        {
            return new List<IGTAppDefinition>(0);
        }

        public override long GetComparableRelease()
        {
            // GetRelease runs outside the try, so an executable that is missing or has no version
            // throws here. GetComparableVersion's catch turns that into 0.
            string[] array = GetRelease().Split('.');
            try
            {
                return int.Parse(array[0]) * 1000 + int.Parse(array[1]) * 100L;
            }
            catch
            {
                return 0L;
            }
        }

        public override long GetComparableVersion()
        {
            try
            {
                return GetComparableRelease();
            }
            catch
            {
                return 0L;
            }
        }

        public string GetExecFile()
        {
            return Path.Combine(GetExecutionDir(), GTCreoViewAppDefinition.ExeFile);
        }

        public string GetExecutionDir()
        {
            // InstallPath must be set first, because Path.Combine throws on null.
            return Path.Combine(InstallPath, "bin");
        }

        public string GetInstallDir()
        {
            return InstallPath;
        }

        public string GetRelease()
        {
            string fileName = GetExecFile();
            FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(fileName);
            return versionInfo.ProductVersion;
        }

        public string GetVersion()
        {
            return this.GetRelease();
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
