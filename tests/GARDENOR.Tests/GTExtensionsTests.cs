using Shared.Extensions;
using Xunit;

namespace GARDENOR.Tests
{
    public class GTExtensionsTests
    {
        [Fact]
        public void PathsAndNamesAreCheckedAsTheStartsExpect()
        {
            Assert.True(@"\\server\GTSTARTER\caddepot".IsUncDrive());
            Assert.False(@"C:\GTSTARTER\caddepot".IsUncDrive());
            Assert.False(@"\\server".IsUncDrive());

            Assert.True(@"C:\Projects\Creo 11".IsValidPath());
            Assert.False("".IsValidPath());

            // Group names go into environment variables and folder names.
            Assert.Equal("KonstruktionSd_2.a-b", "Konstruktion Süd/_2.a-b".RemoveSpecialCharacters());
        }
    }
}
