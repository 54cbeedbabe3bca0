using Database.Model.Templates.System;
using GARDENOR.Shared.DB;
using Shared.DB.Model;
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
    }
}
