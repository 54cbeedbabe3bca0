using Api.Enums.ELROTRA;
using App_Inventor.DApp.Inventor.Enums;
using Database.Model.Templates.System;
using Shared.DB.Model;
using Shared.Enums.ELROTRA;
using Xunit;

namespace GARDENOR.Tests
{
    public class DataModelTests
    {
        [Fact]
        public void NewEntityStartsFromItsAspectAndSetToDefaultGivesTheDefaults()
        {
            var env = new GTTblInvSystemEnv();
            Assert.Equal(GTYesNo.Inherit, env.CopyAddIns);
            Assert.Equal(GTInventorLang.None, env.Lang);

            var defaults = ((IGTHasDefaults<IGTInvSystemEnvs>)env).SetToDefault();
            Assert.Equal(GTYesNo.Yes, defaults.CopyAddIns);
            Assert.Equal(GTInvConfigFileLocation.Appdata, env.ConfigLocation);
        }

        [Fact]
        public void EntitiesAreEqualByIdAcrossImplementations()
        {
            var entity = new GTTblSystemEnv { Id = 7 };
            IGTStandardSystemEnvs other = new GTTblSystemEnv { Id = 7, HelpUrl = "other" };
            Assert.True(entity.Equals(other));
            Assert.Equal(entity.GetHashCode(), other.GetHashCode());
            Assert.False(entity.Equals(new GTTblSystemEnv { Id = 8 }));
            Assert.False(entity.Equals(new GTTblSwxSystemEnv { Id = 7 }));
        }
    }
}
