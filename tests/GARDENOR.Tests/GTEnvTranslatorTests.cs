using GARDENOR.Shared.Const.Translate;
using Xunit;

namespace GARDENOR.Tests
{
    public class GTEnvTranslatorTests
    {
        [Fact]
        public void LegacyNamesMapBothWaysAndUnknownNamesPassThrough()
        {
            var tr = new GTEnvTranslator();
            Assert.Equal("ELROTRA_ROOT_DIR", tr.GetOldName("GARDENOR_ROOT_DIR"));
            Assert.Equal("GARDENOR_ROOT_DIR", tr.GetNewName("ELROTRA_ROOT_DIR"));
            Assert.Null(tr.GetOldName("PATH"));
            Assert.Equal("PATH", tr.GetNewName("PATH"));
        }
    }
}
