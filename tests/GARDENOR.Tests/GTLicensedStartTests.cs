using System.IO;
using AutoProjectApp.DApp;
using GARDENOR.Shared.DApp.Generic.ConfigTasks;
using Shared.Starter.License;
using Xunit;

namespace GARDENOR.Tests
{
    public class GTLicensedStartTests
    {
        [Fact]
        public void AStartWithoutLicenceRunsNothingAndRemovesItsBatch()
        {
            var folder = Path.Combine(Path.GetTempPath(), "gardenor-licence-" + Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            var batch = Path.Combine(folder, "start.bat");
            File.WriteAllText(batch, "echo started > started.txt");
            var context = new GTAutoProjectLicenseContext();

            new GTLicensedProcess<GTAutoProjectLicenseContext>().Start(
                new GTStartBehavior<GTAutoProjectLicenseContext>(context, folder, batch), new GTStarterAppLicenseContext(), true);

            Assert.Contains(context.GetFeature(), context.GetFailedLicenses());
            Assert.False(File.Exists(Path.Combine(folder, "started.txt")));
            Assert.False(File.Exists(batch));
        }
    }
}
