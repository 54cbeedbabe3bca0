using Shared.i18n;
using Xunit;

namespace GARDENOR.Tests
{
    public class GTLangUtilTests
    {
        [Fact]
        public void TranslationsFollowTheLanguageAndFillTheirArguments()
        {
            Assert.True(GTLangUtil.SwitchLanguage("De"));
            Assert.Equal("de", GTLangUtil.CurrentLang);
            var german = GTLangUtil.GetTranslation("Can_not_find_folder", @"C:\Daten");
            Assert.Contains(@"C:\Daten", german);

            Assert.True(GTLangUtil.SwitchLanguage("en"));
            Assert.NotEqual(german, GTLangUtil.GetTranslation("Can_not_find_folder", @"C:\Daten"));

            // A language without a table keeps the one in use; a key without a text reads as itself.
            Assert.False(GTLangUtil.SwitchLanguage("xx"));
            Assert.Equal("en", GTLangUtil.CurrentLang);
            Assert.Equal("No_Such_Key", GTLangUtil.GetTranslation("No_Such_Key"));
        }
    }
}
