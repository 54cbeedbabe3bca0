using System;
using System.Collections.Generic;
using System.IO;
using Database.Model.Templates.System;
using GARDENOR.Shared.DB;
using Shared.DB.DTO;
using Shared.DB.Model;
using Shared.Util;
using Shared.Enums.ELROTRA;
using Xunit;

namespace GARDENOR.Tests
{
    public class GTDataLayerTests
    {
        [Fact]
        public void ALowerLevelKeepsItsValuesAndInheritsTheRest()
        {
            IGTStandardSystemEnvs unit = new GTTblSystemEnv { StoolsLwMapping = GTYesNo.Yes, AlwaysShowPaa = GTYesNo.Inherit, HelpUrl = "" };
            IGTStandardSystemEnvs global = new GTTblSystemEnv { StoolsLwMapping = GTYesNo.No, AlwaysShowPaa = GTYesNo.Yes, HelpUrl = "http://help" };

            var merged = unit.MergeSystemEnvs(global);

            Assert.Equal(GTYesNo.Yes, merged.StoolsLwMapping);
            Assert.Equal(GTYesNo.Yes, merged.AlwaysShowPaa);
            Assert.Equal("http://help", merged.HelpUrl);
        }

        [Fact]
        public void TheConfiguratorGetsTheLockOnlyWhereNobodyElseHoldsIt()
        {
            var root = GTTestProgramRoot.Create("lock");
            var server = Path.Combine(root, "server");
            var lockFile = Path.Combine(GTAppUtil.GetDatabaseFolder(server, true), ".lock");
            Directory.CreateDirectory(Path.GetDirectoryName(lockFile));
            GTGlobals.SetTestEnv(new List<GTSyncServerDto> { new GTSyncServerDto { TxtPath = server, IsMain = true } }, new GTTblSystemEnv());

            Assert.True(GTDataBase.GetInstance().TryLockOnMain());
            Assert.Equal(GTAppUtil.GetUserName() + "@" + Environment.MachineName, File.ReadAllText(lockFile));
            Assert.True(GTDataBase.GetInstance().TryLockOnMain());

            File.WriteAllText(lockFile, "someone@elsewhere");
            Assert.False(GTDataBase.GetInstance().TryLockOnMain());
        }
    }
}
